/*
 * Holds a list of points, each with an index, an Re value and a C value, plus a Table3Parameters
 * whose Size is the declared point count. Update fills both from DTOs, while ToSectionData and
 * FromSectionData store them in an INI section named Table_3 with a MaxTablePoint key and one
 * Point_i key per point. Reading from a section rebuilds both from scratch, while writing uses the
 * declared size and the list as they stand.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using IniParser.Model;

#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  /// <summary>
  /// Table3 is built from a Table3ParametersDTO object and
  /// a list of Table3PointDTO objects.
  /// </summary>
  public class Table3 : IConfigurationSupport
  {
    #region Config Constants

    public const string ConfigName = "Table_3";
    public const string ParametersFieldName = "MaxTablePoint";

    #endregion

    #region Static Methods

    public static Table3 From(Table3ParametersDTO pTable3ParametersDTO, List<Table3PointDTO> pTable3PointDTO)
    {
      return new Table3(pTable3ParametersDTO, pTable3PointDTO);
    }

    #endregion

    #region Public Properties

    public List<Table3Point> Points { get; set; }

    public Table3Parameters Parameters { get; set; }

    #endregion

    #region Constructor

    public Table3(Table3ParametersDTO pTable3ParametersDTO, List<Table3PointDTO> pTable3PointDTO)
    {
      Update(pTable3ParametersDTO, pTable3PointDTO);
    }

    /// <summary>
    /// Leaves Points and Parameters null until Update or FromSectionData sets them. ToSectionData
    /// needs both.
    /// </summary>
    public Table3()
    {
    }

    #endregion

    #region Interface Implementations

    #region IConfigurationSupport Implementation

    public SectionData ToSectionData()
    {
      var sectionData = new SectionData(ConfigName);
      // The count written is Parameters.Size, not Points.Count. Point keys are numbered by list
      // position, not by each point's Index.
      sectionData.Keys.AddKey(ParametersFieldName, Parameters.Size.ToString(CultureInfo.InvariantCulture));
      for (int i = 0; i < Points.Count; i++)
      {
        Table3Point point = Points[i];
        var tableKeyName = NameForPointField(i);
        // Written as "Re , CValue", which FromSectionData splits on the comma. The doubles use the
        // invariant culture, so the decimal separator never adds extra parts.
        var tablePointValue = $"{point.Re.ToString(CultureInfo.InvariantCulture)} , {point.CValue.ToString(CultureInfo.InvariantCulture)}";
        sectionData.Keys.AddKey(tableKeyName, tablePointValue);
      }
      return sectionData;
    }

    public void FromSectionData(SectionData pSectionData)
    {
      UInt32 uint32;

      // Nothing changes unless MaxTablePoint parses as an unsigned 32-bit number. Once it does,
      // Parameters and Points are both replaced.
      if (pSectionData.Keys[ParametersFieldName] != null &&
          UInt32.TryParse(pSectionData.Keys[ParametersFieldName], out uint32))
      {
        Parameters = new Table3Parameters () { Size = uint32 };
        Points = new List<Table3Point>();
        for (int i = 0; i < Parameters.Size; i++)
        {
          string pointField = NameForPointField(i);
          if (pSectionData.Keys[pointField] != null)
          {
            // Example: "1.5 , 0.25" splits into "1.5 " and " 0.25", which parse to Re 1.5 and C
            // 0.25 because the Float style allows the surrounding spaces. A missing key, a wrong
            // number of parts or a bad number skips that point, so Points can end up shorter than
            // Size with gaps in its Index values.
            string[] pointArray = pSectionData.Keys[pointField].Split(new char[] {','});
            if (pointArray.Length == 2)
            {
              Double reValue;
              Boolean success1 = Double.TryParse(pointArray[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out reValue);
              Double cValue;
              Boolean success2 = Double.TryParse(pointArray[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out cValue);

              if (success1 && success2)
              {
                Points.Add (new Table3Point () { Index = (UInt16)i, Re = reValue, CValue = cValue});
              }
            }
          }
        }
      }
    }

    #endregion

    #endregion

    #region Private Members

    private static string NameForPointField(int pIndex)
    {
      return $"Point_{pIndex}";
    }

    #endregion

    #region Public Methods

    public void Update(Table3ParametersDTO pTable3ParametersDTO, List<Table3PointDTO> pTable3Points)
    {
      Parameters = Table3Parameters.From(pTable3ParametersDTO);
      // Each DTO point is converted in list order, keeping the DTO's Idx as Index.
      Points = pTable3Points.ConvertAll(Table3Point.From);
    }

    #endregion
  }
}
