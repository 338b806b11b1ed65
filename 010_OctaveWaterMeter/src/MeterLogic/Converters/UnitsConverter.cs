/*
 * Maps between one combined display-unit setting and its separate flow-rate and volume units, and
 * rescales numbers using per-unit factors from two parallel tables. ToDisplayUnit joins a FlowUnit
 * and a ModulVolumeUnit into one DisplayUnit. VolumeUnitsFromDisplayUnits and
 * FlowRateUnitsFromDisplayUnits split a DisplayUnit back into those two parts. FromMeterHour and
 * FromMeterCubicHour cast the DisplayUnit to an int and use it as the position in their factor
 * table, so both tables must list their entries in the enum's numeric order. Every member is
 * static and the tables are assigned once, so callers share no per-instance state.
 */
namespace Octave.WaterMeter.MeterLogic.Converters
{
    /// <summary>
    /// The unit converters and display units of the meter and view
    /// </summary>
    using Octave.WaterMeter.MeterLogic.DataObjects;

    /// <summary>
    /// Has no instance fields; callers use its static members directly without creating an object.
    /// </summary>
    public class UnitsConverter
    {
        /// <summary>
        /// The units to meter hour.
        /// </summary>
        private static readonly double[] ToMeterHour = new double[]
        {
            1,       // DisplayUnits.FlowRateM3HVolumem3 = 0,
            3.6,     // DisplayUnits.FlowRateltSVolumem3 = 1,
            0.227124707,      // DisplayUnits.FlowRateGPMVolumeGal = 2,
            0.227124707,      // DisplayUnits.FlowRateGPMVolumeFT3 = 3,
            0.227124707,      // DisplayUnits.FlowRateGPMVolumeAF = 4,
            0.272765485,      // DisplayUnits.FlowRateIGPMVolumeImpGal = 5,
            0.227124707,      // DisplayUnits.FlowRateGPMVolumeAI = 6,
            9.5392376956,  // DisplayUnits.FlowRateBPMVolumeBarrel = 7,
            0.06,   // DisplayUnits.FlowRateLtMVolumem3 = 8,
            0.001,  // DisplayUnits.FlowRateLtHVolumem3 = 9,
            0.001,     // DisplayUnits.FlowRateLtHVolumeL = 10,
            3.6, // FlowRateLtSVolumeL = 11
        };

        /// <summary>
        /// The units to meter cube.
        /// </summary>
        private static readonly double[] ToMeterCube = new double[]
        {
            1,       // DisplayUnits.FlowRateM3HVolumem3 = 0,
            1,       //  DisplayUnits.FlowRateltSVolumem3 = 1,
            0.003785411784,     // DisplayUnits.FlowRateGPMVolumeGal = 2,
            0.028316847,     // DisplayUnits.FlowRateGPMVolumeFT3 = 3,
            1233.48183755, // DisplayUnits.FlowRateGPMVolumeAF = 4,
            0.00454609, // DisplayUnits.FlowRateIGPMVolumeImpGal = 5,
            102.79015461,  // DisplayUnits.FlowRateGPMVolumeAI = 6,
            0.15898729493,  // DisplayUnits.FlowRateBPMVolumeBarrel = 7,
            1,    // DisplayUnits.FlowRateLtMVolumem3 = 8,
            1,    // DisplayUnits.FlowRateLtHVolumem3 = 9,
            0.001,     // DisplayUnits.FlowRateLtHVolumeL = 10,
            0.001,  // FlowRateLtSVolumeL = 11
        };

        /// <summary>
        /// Gets the display unit for the given flow rate unit and volume unit.
        /// </summary>
        /// <param name="flowUnit">The flow rate unit</param>
        /// <param name="volUnit">The volume unit</param>
        /// <returns>The display unit</returns>
        public static DisplayUnit ToDisplayUnit(FlowUnit flowUnit, ModulVolumeUnit volUnit)
        {
            // This starting value is the fallback. Any flow/volume pair not matched below, such as
            // GalMin with Liters or an unlisted FlowUnit, returns FlowRateM3HVolumem3 instead of
            // throwing.
            DisplayUnit unit = DisplayUnit.FlowRateM3HVolumem3;

            // Each flow unit accepts only certain volume units. The inner switch picks the
            // combined value, and a volume unit not listed there leaves the fallback unchanged.
            switch (flowUnit)
            {
                case FlowUnit.M3H:
                    {
                        switch (volUnit)
                        {
                            case ModulVolumeUnit.M3:
                                unit = DisplayUnit.FlowRateM3HVolumem3;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // LtrsSec pairs with either m3 or litres, so one flow unit leads to two different
                // display units.
                case FlowUnit.LtrsSec:
                    {
                        switch (volUnit)
                        {
                            case ModulVolumeUnit.M3:
                                unit = DisplayUnit.FlowRateltSVolumem3;
                                break;
                            case ModulVolumeUnit.Liters:
                                unit = DisplayUnit.FlowRateLtSVolumeL;
                                break;
                            default:
                                break;
                        }
                    }
                    break;

                // GalMin pairs with four volume units, so these four display units differ only in
                // their volume half. FlowRateUnitsFromDisplayUnits maps all four back to GalMin.
                case FlowUnit.GalMin:
                    {
                        switch (volUnit)
                        {
                            case ModulVolumeUnit.USGallon:
                                unit = DisplayUnit.FlowRateGPMVolumeGal;
                                break;

                            case ModulVolumeUnit.Ft3:
                                unit = DisplayUnit.FlowRateGPMVolumeFT3;
                                break;
                            case ModulVolumeUnit.AcreFeet:
                                unit = DisplayUnit.FlowRateGPMVolumeAF;
                                break;

                            case ModulVolumeUnit.AcreInch:
                                unit = DisplayUnit.FlowRateGPMVolumeAI;
                                break;
                        }
                    }
                    break;
                case FlowUnit.ImpGalMin:
                    {
                        switch (volUnit)
                        {
                            case ModulVolumeUnit.ImpGallon:
                                unit = DisplayUnit.FlowRateIGPMVolumeImpGal;
                                break;
                        }
                    }
                    break;
                case FlowUnit.LiterMin:
                    {
                        switch (volUnit)
                        {
                            case ModulVolumeUnit.M3:
                                unit = DisplayUnit.FlowRateLtMVolumem3;
                                break;
                        }
                    }
                    break;

                case FlowUnit.BarrelMin:
                    {
                        switch (volUnit)
                        {
                            case ModulVolumeUnit.Barrel:
                                unit = DisplayUnit.FlowRateBPMVolumeBarrel;
                                break;
                        }
                    }
                    break;
                // For example, LiterHour with Liters gives FlowRateLtHVolumeL. The two splitting
                // methods then return Liters and LiterHour, so each pair listed here survives a
                // round trip.
                case FlowUnit.LiterHour:
                    {
                        switch (volUnit)
                        {
                            case ModulVolumeUnit.M3:
                                unit = DisplayUnit.FlowRateLtHVolumem3;
                                break;
                            case ModulVolumeUnit.Liters:
                                unit = DisplayUnit.FlowRateLtHVolumeL;
                                break;
                        }
                    }
                    break;
            }


            return unit;
        }


        /// <summary>
        /// Returns the volume half of a display unit, reversing the inner switches of
        /// ToDisplayUnit.
        /// </summary>
        public static ModulVolumeUnit VolumeUnitsFromDisplayUnits(DisplayUnit dispUnit)
        {
            // A display unit not listed below falls back to M3, which matches the default of
            // ToDisplayUnit.
            ModulVolumeUnit returnUnit = ModulVolumeUnit.M3;

            switch (dispUnit)
            {
                // These four display units share one branch because they all use m3 volume and
                // differ only in flow rate.
                case DisplayUnit.FlowRateM3HVolumem3:
                case DisplayUnit.FlowRateltSVolumem3:
                case DisplayUnit.FlowRateLtMVolumem3:

                case DisplayUnit.FlowRateLtHVolumem3:
                    returnUnit = ModulVolumeUnit.M3;
                    break;


                case DisplayUnit.FlowRateIGPMVolumeImpGal:
                    returnUnit = ModulVolumeUnit.ImpGallon;
                    break;


                case DisplayUnit.FlowRateGPMVolumeGal:
                    returnUnit = ModulVolumeUnit.USGallon;
                    break;

                case DisplayUnit.FlowRateGPMVolumeFT3:
                    returnUnit = ModulVolumeUnit.Ft3;
                    break;

                case DisplayUnit.FlowRateBPMVolumeBarrel:
                    returnUnit = ModulVolumeUnit.Barrel;
                    break;

                case DisplayUnit.FlowRateGPMVolumeAI:
                    returnUnit = ModulVolumeUnit.AcreInch;
                    break;

                case DisplayUnit.FlowRateGPMVolumeAF:
                    returnUnit = ModulVolumeUnit.AcreFeet;
                    break;

                // Both litre-volume display units map to Liters; only the flow-rate half tells
                // them apart.
                case DisplayUnit.FlowRateLtHVolumeL:
                    returnUnit = ModulVolumeUnit.Liters;
                    break;

                case DisplayUnit.FlowRateLtSVolumeL:
                    returnUnit = ModulVolumeUnit.Liters;
                    break;
            }

            return returnUnit;
        }

        /// <summary>
        /// Returns the flow-rate half of a display unit, reversing the outer switch of
        /// ToDisplayUnit.
        /// </summary>
        public static FlowUnit FlowRateUnitsFromDisplayUnits(DisplayUnit dispUnit)
        {
            // A display unit not listed below falls back to M3H.
            FlowUnit returnUnit = FlowUnit.M3H;

            switch (dispUnit)
            {
                case DisplayUnit.FlowRateM3HVolumem3:
                    returnUnit = FlowUnit.M3H;
                    break;


                // Both LtrsSec display units map here, whichever volume unit they carry.
                case DisplayUnit.FlowRateltSVolumem3:
                case DisplayUnit.FlowRateLtSVolumeL:
                    returnUnit = FlowUnit.LtrsSec;
                    break;


                case DisplayUnit.FlowRateLtMVolumem3:
                    returnUnit = FlowUnit.LiterMin;
                    break;

                case DisplayUnit.FlowRateIGPMVolumeImpGal:
                    returnUnit = FlowUnit.ImpGalMin;
                    break;


                case DisplayUnit.FlowRateGPMVolumeGal:
                case DisplayUnit.FlowRateGPMVolumeFT3:
                case DisplayUnit.FlowRateGPMVolumeAF:
                case DisplayUnit.FlowRateGPMVolumeAI:
                    returnUnit = FlowUnit.GalMin;
                    break;

                case DisplayUnit.FlowRateBPMVolumeBarrel:
                    returnUnit = FlowUnit.BarrelMin;
                    break;

                case DisplayUnit.FlowRateLtHVolumem3:
                case DisplayUnit.FlowRateLtHVolumeL:
                    returnUnit = FlowUnit.LiterHour;
                    break;


            }

            return returnUnit;
        }


        /// <summary>
        /// Converts the double to meter hour.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static double FromMeterHour(DisplayUnit unit, double value)
        {
            // The enum's integer value is used directly as the table position. For example, index
            // 1 reads the second entry, 3.6.
            var inx = (int)unit;
            // Values outside the table, including negative casts, return 0 instead of throwing.
            // Dividing undoes the table's factor: with the entry 3.6, a value of 36 returns 10,
            // and with the entry 1 the value passes through unchanged. No entry is zero, so the
            // division cannot be by zero.
            return inx >= 0 && inx < ToMeterHour.Length ? value / ToMeterHour[inx] : 0;
        }

        /// <summary>
        /// Converts to meter cube.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static double FromMeterCubicHour(DisplayUnit unit, double value)
        {
            // Reads the ToMeterCube table, which holds a separate factor at the same index.
            // Several m3-volume units share the entry 1, so their values pass through unchanged.
            var inx = (int)unit;
            // Follows the same bounds rule as FromMeterHour: a unit outside the table returns 0.
            // For example, with the entry 0.001 at index 10, a value of 2 returns 2000.
            return inx >= 0 && inx < ToMeterCube.Length ? value / ToMeterCube[inx] : 0;
        }
    }
}
