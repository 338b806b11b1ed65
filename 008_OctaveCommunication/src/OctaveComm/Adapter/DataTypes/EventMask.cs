/*
 * Four single-bit flags that combine by OR; all four set gives 0xF.
 */
using System;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
	[Flags]
	public enum EventMask
	{
		TBit = 0x1,
		FBit = 0x2,
		YBit = 0x4,
		HBit = 0x8
	};
}
