/*
 * Holds one extended table point and maps it field for field to and from Table3ExPointDTO, where
 * Index is named Idx.
 */
using System;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
	public class Table3ExtendedPoint
	{
		public static Table3ExtendedPoint From(Table3ExPointDTO pTable3PointDTO)
		{
			return new Table3ExtendedPoint
			{
				Index = pTable3PointDTO.Idx,
				Re = pTable3PointDTO.Re,
				KFactor = pTable3PointDTO.Kfactor,
				KtbFactor = pTable3PointDTO.KtbFactor,
			};
		}

		public double KFactor { set; get; }

		public double Re { set; get; }

		/// <summary>
		/// Set from the DTO's Idx, or from the Point_N slot number when Table3Ex loads a section.
		/// </summary>
		public ushort Index { set; get; }

		public double KtbFactor { set; get; }

		public Table3ExPointDTO ToDTO()
		{
			return new Table3ExPointDTO
			{
				Kfactor = KFactor,
				KtbFactor = KtbFactor,
				Idx = Index,
				Re = Re
			};
		}
	}
}
