/*
 * Module alarm bit flags: each of the sixteen members owns one distinct bit from 0x0001 to 0x8000,
 * so alarms combine by OR, e.g. Leakage | Battery is 0x0081.
 */
using System;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
	/// <summary>
	/// moduleAlarm enumerator 
	/// </summary>
	[Flags]
	public enum AlarmDef
	{
	    Leakage          = 0x0001,
		PipeBurst        = 0x0002,
		ReverseFlow      = 0x0004,
		Dry              = 0x0008,
		CriticalCnfg     = 0x0010,
		MeasurementFail  = 0x0020,
		Tamper           = 0x0040,
		Battery          = 0x0080,
		UnitsChange      = 0x0100,
		WatchDog         = 0x0200,
        ServiceRequired  = 0x0400,
        FlowAlarm        = 0x0800,
	    PressureLeak     = 0x1000, 
	    PressureBurst    = 0x2000,
	    PressureCommError= 0x4000,
        Temperature      = 0x8000
	};
}
