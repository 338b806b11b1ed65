/*
 * Carries the single Size value that Table3 uses as its declared point count, mapped to and from
 * Table3ParametersDTO.
 */
#region

using Octave.Communication.OctaveComm.Adapter.DataTypes;

#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  public class Table3Parameters
  {
    #region Static Methods

    public static Table3Parameters From(Table3ParametersDTO pTable3ParametersDTO)
    {
      return new Table3Parameters() {Size = pTable3ParametersDTO.Size};
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Not checked against the number of points Table3 actually holds.
    /// </summary>
    public uint Size { get; set; }

    #endregion

    #region Public Methods

    public Table3ParametersDTO ToDTO()
    {
      return new Table3ParametersDTO () {Size = Size};
    }

    #endregion
  }
}
