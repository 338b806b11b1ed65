/*
 * Holds one table entry with an index and two doubles, mapped to and from Table3PointDTO, where
 * Idx, Re and C correspond to Index, Re and CValue.
 */
#region

using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  public class Table3Point
  {
    #region Static Method

    public static Table3Point From(Table3PointDTO pTable3PointDTO)
    {
      return new Table3Point() { Index = pTable3PointDTO.Idx, Re = pTable3PointDTO.Re, CValue = pTable3PointDTO.C };
    }

    #endregion

    #region Public Properties

    public Double CValue { get; set; }

    public Double Re { get; set; }

    /// <summary>
    /// When Table3 reads an INI section, it sets this from the number in the Point_i key.
    /// </summary>
    public UInt16 Index { get; set; }

    #endregion

    #region Public Methods

    public Table3PointDTO ToDTO()
    {
      return new Table3PointDTO() { C = CValue, Idx = Index, Re = Re};
    }

    #endregion
  }
}
