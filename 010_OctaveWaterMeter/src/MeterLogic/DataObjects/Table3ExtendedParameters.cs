/*
 * Holds Size, copied in from Table3ExParametersDTO by From and out by ToDTO.
 */
using System;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
	public class Table3ExtendedParameters
	{
		public static Table3ExtendedParameters From(Table3ExParametersDTO pTable3ParametersDTO)
		{
			return new Table3ExtendedParameters
			{
				Size = pTable3ParametersDTO.Size,
			};
		}

		/// <summary>
		/// Table3Ex.FromSectionData reads Point_0 through Point_(Size-1), so Size bounds the point
		/// keys.
		/// </summary>
		public UInt32 Size { set; get; }

		/// <summary>
		/// Returns the non-extended Table3ParametersDTO, carrying Size only.
		/// </summary>
		public Table3ParametersDTO ToDTO()
		{
			return new Table3ParametersDTO
			{
				Size = this.Size
			};
		}
	}
}
