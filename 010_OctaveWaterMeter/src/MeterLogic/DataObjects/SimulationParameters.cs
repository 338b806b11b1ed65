/*
 * Holds the simulator settings: a mode, a flow, and positive, negative and neto volumes. The DTO
 * path (From, the DTO constructor, Update, ToDTO) and the copy constructor carry all five values.
 * The INI section Simulator_Prm, written by ToSectionData and read by FromSectionData, carries
 * every value except SimulatedNetoValue. The static Equals compares all five.
 */
#region

using System;
using System.Globalization;
using IniParser.Model;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

#endregion

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
  public class SimulationParameters : IConfigurationSupport
  {
    #region Config Constants
    public const string ConfigName = "Simulator_Prm";
    public const string ModeFieldName = "Mode";
    public const string PosVolumeFieldName = "PositiveVolume";
    public const string NegVolumeFieldName = "NegativeVolume";
    public const string FlowFieldName = "Flow";
    #endregion
    #region Static Methods

    public static SimulationParameters From(SimulationParametersDTO pSimulationParametersDTO)
    {
      return new SimulationParameters(pSimulationParametersDTO);
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Delegates to Update, so building from a DTO and later updating from one set the same five
    /// values.
    /// </summary>
    public SimulationParameters(SimulationParametersDTO pSimulationParametersDTO)
    {
      Update(pSimulationParametersDTO);
    }

    /// <summary>
    /// Copies all five values, including SimulatedNetoValue, which a round trip through an INI
    /// section would not keep.
    /// </summary>
    public SimulationParameters(SimulationParameters pSimulationParameters)
    {
      Mode = pSimulationParameters.Mode;
      SimulatedFlow = pSimulationParameters.SimulatedFlow;
      SimulatedNegativeVolume = pSimulationParameters.SimulatedNegativeVolume;
      SimulatedNetoValue = pSimulationParameters.SimulatedNetoValue;
      SimulatedPositiveVolume = pSimulationParameters.SimulatedPositiveVolume;
    }

    #endregion

    #region Public Properties

    public Double SimulatedPositiveVolume { get; set; }

    /// <summary>
    /// Not written to or read from the INI section, so it keeps its value across FromSectionData.
    /// </summary>
    public Double SimulatedNetoValue { get; set; }

    public Double SimulatedNegativeVolume { get; set; }

    public Double SimulatedFlow { get; set; }

    public SimulationMode Mode { get; set; }

    #endregion

    #region Interface Implementations

    #region IConfigurationSupport Implementation

    public SectionData ToSectionData()
    {
      var sectionData = new SectionData(ConfigName);
      // Converting the enum to its own type code yields its underlying integer, so Mode is saved
      // as a number, the form FromSectionData reads back with Int32.TryParse.
      var mode = Convert.ChangeType(Mode, Mode.GetTypeCode());
      if (mode != null)
      {
        sectionData.Keys.AddKey(ModeFieldName, mode.ToString());
      }
      sectionData.Keys.AddKey(FlowFieldName, SimulatedFlow.ToString(CultureInfo.InvariantCulture));
      sectionData.Keys.AddKey(PosVolumeFieldName, SimulatedPositiveVolume.ToString(CultureInfo.InvariantCulture));
      sectionData.Keys.AddKey(NegVolumeFieldName, SimulatedNegativeVolume.ToString(CultureInfo.InvariantCulture));

      return sectionData;
    }

    /// <summary>
    /// Any key that is absent, unparsable or, for Mode, not a defined value leaves the current
    /// property unchanged. Doubles are parsed in the invariant culture, as ToSectionData writes
    /// them.
    /// </summary>
    public void FromSectionData(SectionData pSectionData)
    {
      Double doubleValue;
      int modeInt = 0;
      

      if (pSectionData.Keys[ModeFieldName] != null && Int32.TryParse(pSectionData.Keys[ModeFieldName], out modeInt) &&
          Enum.IsDefined(typeof(SimulationMode), modeInt))
      {
        Mode = (SimulationMode) modeInt;
      }

      // AllowThousands with the invariant culture lets a comma group separator through, so
      // "1,234.5" reads as 1234.5.
      if (pSectionData.Keys[FlowFieldName] != null && Double.TryParse(pSectionData.Keys[FlowFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue))
      {
        SimulatedFlow = doubleValue;
      }

      if (pSectionData.Keys[PosVolumeFieldName] != null && Double.TryParse(pSectionData.Keys[PosVolumeFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue))
      {
        SimulatedPositiveVolume = doubleValue;
      }

      if (pSectionData.Keys[NegVolumeFieldName] != null && Double.TryParse(pSectionData.Keys[NegVolumeFieldName], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue))
      {
        SimulatedNegativeVolume = doubleValue;
      }
    }

    #endregion

    #endregion

    #region Public Methods

    public SimulationParametersDTO ToDTO()
    {
      // Mode is cast to UInt16 for the DTO. Update casts it back without checking that it is a
      // defined value, unlike FromSectionData.
      return new SimulationParametersDTO()
             {
               Mode = (UInt16) Mode,
               SimulatedFlow = SimulatedFlow,
               SimulatedNegativeVolume = SimulatedNegativeVolume,
               SimulatedNetoValue = SimulatedNetoValue,
               SimulatedPositiveVolume = SimulatedPositiveVolume
             };
    }

    public void Update(SimulationParametersDTO pSimulationParametersDTO)
    {
      Mode = (SimulationMode) pSimulationParametersDTO.Mode;
      SimulatedFlow = pSimulationParametersDTO.SimulatedFlow;
      SimulatedNegativeVolume = pSimulationParametersDTO.SimulatedNegativeVolume;
      SimulatedNetoValue = pSimulationParametersDTO.SimulatedNetoValue;
      SimulatedPositiveVolume = pSimulationParametersDTO.SimulatedPositiveVolume;
    }

    /// <summary>
    /// Uses exact double equality on the four doubles plus the mode. Neither argument may be null.
    /// </summary>
    public static bool Equals(SimulationParameters obj1, SimulationParameters obj2)
    {
      return obj1.Mode == obj2.Mode && obj1.SimulatedFlow == obj2.SimulatedFlow &&
             obj1.SimulatedNegativeVolume == obj2.SimulatedNegativeVolume &&
             obj1.SimulatedNetoValue == obj2.SimulatedNetoValue &&
             obj1.SimulatedPositiveVolume == obj2.SimulatedPositiveVolume;
    }

    public static bool NotEquals(SimulationParameters obj1, SimulationParameters obj2)
    {
      return !Equals(obj1, obj2);
    }
    #endregion
  }
}
