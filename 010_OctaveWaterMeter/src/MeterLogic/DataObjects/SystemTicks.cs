/*
 * Holds two 16-bit tick values, System and Measurement. It moves them between SystemTicksDTO
 * (SysTick and MesTick) and an INI section named Ticks with the keys System and Measure.
 */
#region

using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  public class SystemTicks : IConfigurationSupport
  {
    #region Config Constants
    public const string ConfigName = "Ticks";
    public const string SystemFieldName = "System";
    public const string MeasurementFieldName = "Measure";
    #endregion
    #region Static Methods

    public static SystemTicks From(SystemTicksDTO pSystemTicksDTO)
    {
      return new SystemTicks(pSystemTicksDTO);
    }

    #endregion

    #region Constructor

    public SystemTicks(SystemTicksDTO pSystemTicksDTO)
    {
      Update(pSystemTicksDTO);
    }

    public SystemTicks(SystemTicks pSystemTicks)
    {
      System = pSystemTicks.System;
      Measurement = pSystemTicks.Measurement;
    }

    #endregion

    #region Public Properties

    public UInt16 Measurement { get; set; }

    /// <summary>
    /// Inside this class the simple name System means this property, not the namespace. Code here
    /// reaches namespace types such as UInt16 through the using directive rather than a System.
    /// prefix.
    /// </summary>
    public UInt16 System { get; set; }

    #endregion

    #region Interface Implementations

    #region IConfigurationSupport Implementation

    public SectionData ToSectionData()
    {
      var sectionData = new SectionData(ConfigName);
      // System is written first, then Measurement, each as invariant-culture integer text.
      sectionData.Keys.AddKey(SystemFieldName, System.ToString(CultureInfo.InvariantCulture));
      sectionData.Keys.AddKey(MeasurementFieldName, Measurement.ToString(CultureInfo.InvariantCulture));

      return sectionData;
    }

    public void FromSectionData(SectionData pSectionData)
    {
      UInt16 uint16;

      // Values are parsed as unsigned 16-bit numbers, so text outside 0 to 65535, such as "70000"
      // or "-1", fails and leaves the property unchanged. Each key is applied independently.
      if (pSectionData.Keys[SystemFieldName] != null && UInt16.TryParse(pSectionData.Keys[SystemFieldName], out uint16))
      {
        System = uint16;
      }

      if (pSectionData.Keys[MeasurementFieldName] != null && UInt16.TryParse(pSectionData.Keys[MeasurementFieldName], out uint16))
      {
        Measurement = uint16;
      }
    }

    #endregion

    #endregion

    #region Public Methods

    public SystemTicksDTO ToDTO()
    {
      return new SystemTicksDTO ()
                {
                    MesTick = Measurement,
                    SysTick = System
                };
    }

    public void Update(SystemTicksDTO pSystemTicksDTO)
    {
      System = pSystemTicksDTO.SysTick;
      Measurement = pSystemTicksDTO.MesTick; 
    }

    /// <summary>
    /// Neither argument may be null.
    /// </summary>
    public static bool Equals(SystemTicks obj1, SystemTicks obj2)
    {
      return obj1.System == obj2.System && obj1.Measurement == obj2.Measurement;
    }

    public static bool NotEquals(SystemTicks obj1, SystemTicks obj2)
    {
      return !Equals(obj1, obj2);
    }

    #endregion
  }
}
