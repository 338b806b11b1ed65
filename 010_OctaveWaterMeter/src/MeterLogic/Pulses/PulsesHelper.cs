/*
 * Computes pulse output limits for a meter from its flow rate: it converts the flow to cubic
 * metres per hour, divides by the cubic-metre volume of one pulse to get a pulse frequency, and
 * then finds the widest pulse that still fits into the time budget for one period. The
 * GetMaxPulseWidth overloads choose the time budget (by device version or by pulse versus module
 * unit) and clamp the result, and the Get…Resolution methods try every Resolution value and keep
 * those whose maximum width reaches that output's minimum. GetExtraPulseValues checks the fixed
 * ExtraValues widths against the actual period. Unit lookups return 1 for any enum value without a
 * case.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.WaterMeter.MeterLogic.Pulses
{
  [ExcludeFromCodeCoverage]
  public class PulsesHelper
  {
    /// <summary>
    /// Pulse widths in milliseconds that are offered only if CheckPulseWidthValid accepts them at
    /// the current flow rate.
    /// </summary>
    public static readonly List<ushort> ExtraValues = new List<ushort> { 1500, 2000 };

    // 900 is calculated for THz 1 (10ohm) must be at least 5% less than 1/Hz
    private const double TimeForPulse = 900d;

    // 700 is calculated for THz 1 (10ohm) must be at least 5% less than 1/Hz
    private const double TimeForModulePulse = 700d;
    /// <summary>
    /// Caps applied to the computed maximum width: 450 for pulse and module outputs, 350 for
    /// Modbus/M-Bus; the Min… constants are the smallest width each output type accepts when
    /// listing valid resolutions.
    /// </summary>
    public const ushort MaxAllowPulseWidth = 450;
    public const ushort MinPulseWidth = 1;
    public const ushort MinModbusMbusPulseWidth = 10;
    public const ushort Min4_20PulseWidth = 10;
    public const ushort MinEncoderExtPulseWidth = 10;
    public const ushort MinSonataPulseWidth = 10;
    public const ushort MaxModbusMbusAllowPulseWidth = 350;

    #region Public methods

    public static ushort GetMaxPulseWidth(DisplayUnit flowRateUnit, double flowRate, PulseUnit pulseUnit, Resolution resolution, DeviceVersion deviceVersion)
    {
      double timePerPulse = TimeForPulse;
      // Version 4_02_26 and versions from 4_02_29 up to, but not including, 4_02_95 use an 850
      // budget instead of 900, so at 1 Hz the result is floor(850)/2 = 425 instead of 450.
      if (deviceVersion == DeviceVersion.OctaveVersion_4_02_26 ||
          (deviceVersion >= DeviceVersion.OctaveVersion_4_02_29 && deviceVersion < DeviceVersion.OctaveVersion_4_02_95))
      {
        timePerPulse = 850;
      }

      ushort res = CalcMaxPulseWidth(flowRateUnit, flowRate, resolution, GetToMeterCubeFactor(pulseUnit), timePerPulse);
      res = Math.Min(res, MaxAllowPulseWidth);

      // 425 is exactly what the 850 budget gives at 1 Hz, so for the version range only, that
      // lowest-frequency result is raised to the 450 cap.
      if (deviceVersion >= DeviceVersion.OctaveVersion_4_02_29 && deviceVersion < DeviceVersion.OctaveVersion_4_02_95
                                                               && res == 425) //2.96ms pulse width appears in the M3 2xx version
      {
        res = 450;
      }

      return res;
    }

    public static ushort GetMaxPulseWidth(DisplayUnit flowRateUnit, double flowRate, PulseUnit pulseUnit, Resolution resolution)
    {
      ushort res = CalcMaxPulseWidth(flowRateUnit, flowRate, resolution, GetToMeterCubeFactor(pulseUnit), TimeForPulse);
      res = Math.Min(res, MaxAllowPulseWidth);
      return res;
    }

    public static ushort GetMaxPulseWidth(DisplayUnit flowRateUnit, double flowRate, ModulVolumeUnit moduleUnit, Resolution resolution)
    {
      ushort res = CalcMaxPulseWidth(flowRateUnit, flowRate, resolution, GetToMeterCubeFactor(moduleUnit), TimeForModulePulse);
      res = Math.Min(res, MaxAllowPulseWidth);
      return res;
    }

    public static ushort GetModbusMbusMaxPulseWidth(DisplayUnit flowRateUnit, double flowRate, ModulVolumeUnit moduleUnit, Resolution resolution)
    {
      ushort res = CalcMaxPulseWidth(flowRateUnit, flowRate, resolution, GetToMeterCubeFactor(moduleUnit), TimeForModulePulse);
      res = Math.Min(res, MaxModbusMbusAllowPulseWidth);
      return res;
    }

    /// <summary>
    /// Keeps each ExtraValues width whose on and off time fits in one pulse period; the result can
    /// be empty at high flow.
    /// </summary>
    public static List<ushort> GetExtraPulseValues(DisplayUnit flowRateUnit, double flowRate, PulseUnit pulseUnit, Resolution resolution)
    {
      List<ushort> list = new List<ushort>();

      foreach (var extraValue in ExtraValues)
      {
        if (CheckPulseWidthValid(flowRateUnit, flowRate, resolution, extraValue, GetToMeterCubeFactor(pulseUnit)))
        {
          list.Add(extraValue);
        }
      }

      return list;
    }

    public static List<ushort> GetExtraPulseValues(DisplayUnit flowRateUnit, double flowRate, ModulVolumeUnit moduleUnit, Resolution resolution)
    {
      List<ushort> list = new List<ushort>();

      foreach (var extraValue in ExtraValues)
      {
        if (CheckPulseWidthValid(flowRateUnit, flowRate, resolution, extraValue, GetToMeterCubeFactor(moduleUnit)))
        {
          list.Add(extraValue);
        }
      }

      return list;
    }

    public static List<Resolution> GetValidPulseResolution(DisplayUnit flowRateUnits, double flowRate, PulseUnit pulseUnit)
    {
      List<Resolution> list = new List<Resolution>();
      // Tries every Resolution member and keeps those whose maximum width is at least
      // MinPulseWidth; a width of 0 means pulses would come too fast at that resolution. Example:
      // 3600 m3/h at Point2Zero1 (0.001 m3) gives 1000 Hz, floor(900/1000) = 0, so that resolution
      // is left out.
      foreach (Resolution res in Enum.GetValues(typeof(Resolution)))
      {
        var maxW = GetMaxPulseWidth(flowRateUnits, flowRate, pulseUnit, res);
        if (maxW >= MinPulseWidth)
        {
          list.Add(res);
        }
      }
      return list;
    }

    public static List<Resolution> GetValid4_20PulseResolution(DisplayUnit flowRateUnits, double flowRate, PulseUnit pulseUnit)
    {
      List<Resolution> list = new List<Resolution>();
      foreach (Resolution res in Enum.GetValues(typeof(Resolution)))
      {
        var maxW = GetMaxPulseWidth(flowRateUnits, flowRate, pulseUnit, res);
        if (maxW >= Min4_20PulseWidth)
        {
          list.Add(res);
        }
      }
      return list;
    }

    public static List<Resolution> GetSonataValidPulseResolution(DisplayUnit flowRateUnits, double flowRate, PulseUnit pulseUnit)
    {
      List<Resolution> list = new List<Resolution>();
      foreach (Resolution res in Enum.GetValues(typeof(Resolution)))
      {
        var maxW = GetMaxPulseWidth(flowRateUnits, flowRate, pulseUnit, res);
        if (maxW >= MinSonataPulseWidth)
        {
          list.Add(res);
        }
      }
      return list;
    }

    public static List<Resolution> GetValidPulseResolution(DisplayUnit flowRateUnits, double flowRate, ModulVolumeUnit moduleUnit)
    {
      List<Resolution> list = new List<Resolution>();
      foreach (Resolution res in Enum.GetValues(typeof(Resolution)))
      {
        var maxW = GetMaxPulseWidth(flowRateUnits, flowRate, moduleUnit, res);
        if (maxW >= MinPulseWidth)
        {
          list.Add(res);
        }
      }
      return list;
    }

    public static List<Resolution> GetValidEncoderExtPulseResolution(DisplayUnit flowRateUnits, double flowRate, ModulVolumeUnit moduleUnit)
    {
      List<Resolution> list = new List<Resolution>();
      foreach (Resolution res in Enum.GetValues(typeof(Resolution)))
      {
        var maxW = GetMaxPulseWidth(flowRateUnits, flowRate, moduleUnit, res);
        if (maxW >= MinEncoderExtPulseWidth)
        {
          list.Add(res);
        }
      }
      return list;
    }
    
    public static List<Resolution> GetValidModbusMbusPulseResolution(DisplayUnit flowRateUnits, double flowRate, ModulVolumeUnit moduleUnit)
    {
      List<Resolution> list = new List<Resolution>();
      foreach (Resolution res in Enum.GetValues(typeof(Resolution)))
      {
        // Uses the Modbus/M-Bus variant, so widths are capped at 350 before the minimum of 10 is
        // checked.
        var maxW = GetModbusMbusMaxPulseWidth(flowRateUnits, flowRate, moduleUnit, res);
        if (maxW >= MinModbusMbusPulseWidth)
        {
          list.Add(res);
        }
      }
      return list;
    }

    #endregion


    #region Private Methods

    /// <summary>
    /// The pulse is taken as valid when twice the width (on and off) in seconds, times the
    /// frequency, stays below one period. Example: 36 m3/h, resolution Point1 in m3 gives
    /// 36/3600/0.1 = 0.1 Hz; 1500 ms gives 3 s × 0.1 = 0.3 &lt; 1, so it is valid.
    /// </summary>
    private static bool CheckPulseWidthValid(DisplayUnit flowRateUnit, double flowRate, Resolution resolution, ushort widthMiliSec, double meterCubeFactor)
    {
      double m3PerHour = flowRate * GetToMeterCubeHourFactor(flowRateUnit);
      double pulseVal = GetResolutionValue(resolution) * meterCubeFactor;
      double hz = m3PerHour / 3600d / pulseVal;

      return (((widthMiliSec * 2) / 1000d) * hz < 1);
    }

    private static ushort CalcMaxPulseWidth(DisplayUnit flowRateUnit, double flowRate, Resolution resolution, double meterCubeFactor, double timeForPulse, DeviceVersion deviceVersion)
    {
      double m3PerHour = flowRate * GetToMeterCubeHourFactor(flowRateUnit);

      double pulseVal = GetResolutionValue(resolution) * meterCubeFactor;
                
      double hz = Math.Ceiling((m3PerHour / 3600f / pulseVal));
      ushort retVal = (ushort)((ushort)Math.Floor(timeForPulse / hz) / 2);
      return retVal;
    }

    /// <summary>
    /// The frequency is rounded up to a whole number of hertz, and the budget is split between the
    /// on and off halves of the pulse. Example: 9000 m3/h at resolution One in m3 gives 2.5 Hz,
    /// then 3; floor(900/3) = 300, and 300/2 = 150. Any frequency up to 1 Hz becomes 1 and gives
    /// 450.
    /// </summary>
    private static ushort CalcMaxPulseWidth(DisplayUnit flowRateUnit, double flowRate, Resolution resolution, double meterCubeFactor, double timeForPulse)
    {
      double m3PerHour = flowRate * GetToMeterCubeHourFactor(flowRateUnit);

      double pulseVal = GetResolutionValue(resolution) * meterCubeFactor;

      double hz = Math.Ceiling((m3PerHour / 3600f / pulseVal));
      ushort retVal = (ushort)((ushort)Math.Floor(timeForPulse / hz) / 2);
      return retVal;
    }

    /// <summary>
    /// Volume of one pulse in the selected volume unit; GetToMeterCubeFactor turns it into cubic
    /// metres.
    /// </summary>
    public static double GetResolutionValue(Resolution res)
    {
      switch (res)
      {
        case Resolution.Point3Zero1:
          return 0.0001d;
        case Resolution.Point2Zero1:
          return 0.001d;
        case Resolution.Point1Zero1:
          return 0.01d;
        case Resolution.Point1:
          return 0.1d;
        case Resolution.One:
          return 1d;
        case Resolution.Ten:
          return 10d;
        case Resolution.Hundred:
          return 100d;
        case Resolution.Thousand:
          return 1000d;
        case Resolution.TenThousand:
          return 10000d;
      }

      return 1d;
    }

    /// <summary>
    /// Factor that turns a flow rate in the display unit into m3/h; for example litres per second
    /// times 3.6 gives m3/h.
    /// </summary>
    public static double GetToMeterCubeHourFactor(DisplayUnit unit)
    {
      switch (unit)
      {
        case DisplayUnit.FlowRateM3HVolumem3:
          return 1d;
        case DisplayUnit.FlowRateltSVolumem3:
          return 3.6d;
        case DisplayUnit.FlowRateGPMVolumeGal:
          return 0.227124707d;
        case DisplayUnit.FlowRateGPMVolumeFT3:
          return 0.227124707d;
        case DisplayUnit.FlowRateGPMVolumeAF:
          return 0.227124707d;
        case DisplayUnit.FlowRateIGPMVolumeImpGal:
          return 0.272765485d;
        case DisplayUnit.FlowRateGPMVolumeAI:
          return 0.227124707d;
        case DisplayUnit.FlowRateBPMVolumeBarrel:
          return 9.5392376956d;
        case DisplayUnit.FlowRateLtMVolumem3:
          return 0.06d;
        case DisplayUnit.FlowRateLtHVolumem3:
          return 0.001d;
        case DisplayUnit.FlowRateLtHVolumeL:
          return 0.001d;
        case DisplayUnit.FlowRateLtSVolumeL:
          return 3.6d;
      }
      return 1d;
    }

    /// <summary>
    /// The reverse of GetToMeterCubeHourFactor; for litres per hour it gives 1/0.001 = 1000.
    /// </summary>
    public static double GetFromMeterCubeHourFactor(DisplayUnit unit)
    {
      return 1 / GetToMeterCubeHourFactor(unit);
    }

    public static double GetToMeterCubeFactor(ModulVolumeUnit unit)
    {
      switch (unit)
      {

        case ModulVolumeUnit.M3:
          return 1d;
        case ModulVolumeUnit.Ft3:
          return 0.028316847d;
        case ModulVolumeUnit.USGallon:
          return 0.003785412d;
        case ModulVolumeUnit.ImpGallon:
          return 0.004546d;
        case ModulVolumeUnit.AcreFeet:
          return 1233.48183755d;
        case ModulVolumeUnit.AcreInch:
          return 102.79015461d;
        case ModulVolumeUnit.Barrel:
          return 0.15898729493d;
      }
      return 1d;
    }

    public static double GetToMeterCubeFactor(PulseUnit unit)
    {
      switch (unit)
      {
        case PulseUnit.M3:
          return 1d;
        case PulseUnit.Gal:
          return 0.003785412d;
        case PulseUnit.FT3:
          return 0.028316847d;
        case PulseUnit.AF:
          return 1233.48183755d;
        case PulseUnit.ImpGal:
          return 0.00454609d;
        case PulseUnit.AI:
          return 102.79015461d;
        case PulseUnit.Barrel:
          return 0.15898729493d;
      }
      return 1d;
    }

    #endregion
  }
}
