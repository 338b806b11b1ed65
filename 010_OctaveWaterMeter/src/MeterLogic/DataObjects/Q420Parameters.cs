/*
 * Holds the four Q4-20 limit values as doubles and moves them between the communication DTO (From,
 * the DTO constructor, Update, ToDTO), an INI section named Comm_Q4_20 (ToSectionData,
 * FromSectionData) and copies of itself. ToSectionData writes each limit as invariant-culture
 * text, and FromSectionData parses it back with the same culture and the Float style. The static
 * Equals and NotEquals compare all four limits by value.
 */
#region

using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  public class Q420Parameters : IConfigurationSupport
  {
    /// <summary>
    /// These section and key names are shared by ToSectionData and FromSectionData. FromSectionData
    /// spells the key strings out literally, so renaming a constant here alone stops saved sections
    /// from being read back.
    /// </summary>
    public const string ConfigName            = "Comm_Q4_20";
    public const string MaximumFieldName      = "Q4_20_MaxLimit";
    public const string MinimumFieldName      = "Q4_20_MinLimit";
    public const string MinimumHighFieldName  = "Q4_20_MinHighLimit";
    public const string MinimumLowFieldName   = "Q4_20_MinLowLimit";

    #region Static Methods

    public static Q420Parameters From(Q420ParametersDTO pQ420ParametersDTO)
    {
      return new Q420Parameters(pQ420ParametersDTO);
    }

    #endregion

    #region Constructor

    public Q420Parameters(Q420ParametersDTO pQ420ParametersDTO)
    {
      Update(pQ420ParametersDTO);
    }

    /// <summary>
    /// Copies all four limits as values, so later changes to the copy do not reach the source.
    /// </summary>
    public Q420Parameters(Q420Parameters pQ420Parameters)
    {
      Maximum = pQ420Parameters.Maximum;
      Minimum = pQ420Parameters.Minimum;
      MinimumHigh = pQ420Parameters.MinimumHigh;
      MinimumLow = pQ420Parameters.MinimumLow;
    }

    #endregion

    #region Public Properties

    public Double MinimumLow { get; set; }

    public Double MinimumHigh { get; set; }

    public Double Minimum { get; set; }

    public Double Maximum { get; set; }

    #endregion

    #region Interface Implementations

    #region IConfigurationSupport Implementation

    /// <summary>
    /// Keys are added in the order maximum, minimum, minimum low, minimum high. FromSectionData
    /// looks each key up by name, so this order does not matter to it.
    /// </summary>
    public SectionData ToSectionData ()
    {
      var sectionData = new SectionData(ConfigName);
      sectionData.Keys.AddKey(MaximumFieldName, Maximum.ToString(CultureInfo.InvariantCulture));
      sectionData.Keys.AddKey(MinimumFieldName, Minimum.ToString(CultureInfo.InvariantCulture));
      sectionData.Keys.AddKey(MinimumLowFieldName, MinimumLow.ToString(CultureInfo.InvariantCulture));
      sectionData.Keys.AddKey(MinimumHighFieldName, MinimumHigh.ToString(CultureInfo.InvariantCulture));

      return sectionData;
    }

    public void FromSectionData (SectionData pSectionData)
    {
      Double doubleValue;
      
      // A missing or unparsable key leaves the current value untouched, so a partial section
      // updates only the keys it holds. Parsing uses the invariant culture, matching the text
      // ToSectionData writes.
      if (pSectionData.Keys["Q4_20_MaxLimit"] != null && Double.TryParse(pSectionData.Keys["Q4_20_MaxLimit"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
      {
        Maximum = doubleValue;
      }

      if (pSectionData.Keys["Q4_20_MinLimit"] != null && Double.TryParse(pSectionData.Keys["Q4_20_MinLimit"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
      {
        Minimum = doubleValue;
      }

      if (pSectionData.Keys["Q4_20_MinLowLimit"] != null && Double.TryParse(pSectionData.Keys["Q4_20_MinLowLimit"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
      {
        MinimumLow = doubleValue;
      }

      if (pSectionData.Keys["Q4_20_MinHighLimit"] != null && Double.TryParse(pSectionData.Keys["Q4_20_MinHighLimit"], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
      {
        MinimumHigh = doubleValue;
      }
    }

    #endregion

    #endregion

    #region Public Methods

    public Q420ParametersDTO ToDTO ()
    {
      return new Q420ParametersDTO () {Max = Maximum, Min = Minimum, MinHigh = MinimumHigh, MinLow = MinimumLow};
    }

    /// <summary>
    /// Overwrites every limit from the DTO, mapping Max, Min, MinHigh and MinLow one to one. The
    /// constructor that takes a DTO uses this too.
    /// </summary>
    public void Update (Q420ParametersDTO pQ420ParametersDTO)
    {
      Maximum = pQ420ParametersDTO.Max;
      Minimum = pQ420ParametersDTO.Min;
      MinimumHigh = pQ420ParametersDTO.MinHigh;
      MinimumLow = pQ420ParametersDTO.MinLow;
    }

    /// <summary>
    /// Compares with exact double equality, so values that differ only by rounding are unequal, and
    /// a NaN limit makes the pair unequal. Neither argument may be null.
    /// </summary>
    public static bool Equals(Q420Parameters obj1, Q420Parameters obj2)
    {
      return obj1.Maximum == obj2.Maximum && obj1.Minimum == obj2.Minimum && obj1.MinimumHigh == obj2.MinimumHigh && obj1.MinimumLow == obj2.MinimumLow;
    }

    public static bool NotEquals(Q420Parameters obj1, Q420Parameters obj2)
    {
      return !Equals(obj1, obj2);
    }
    #endregion
  }
}
