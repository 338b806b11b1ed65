/*
 * Holds the allowed values for Sonata meter settings: pulse widths, alarm periods, maximum flow,
 * pulse modes and units, output types and display units. Static fields are built once when the
 * type loads and are shared by all callers, while the Get methods build a new collection on each
 * call. PulseUnitValues is filled by calling GetPulseUnitValues, so the field and the method agree
 * on which units are left out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Octave.WaterMeter.MeterLogic.DataObjects;
using WaterMeter.Validation.Limits;

namespace WaterMeter.Validation
{
    public class SonataValidationManager : ValidationMananer
    {
        /// <summary>
        /// Must stay declared above the two width limits. Static fields initialize in text order,
        /// so if it were moved below them it would still be null when they read it.
        /// </summary>
        private static readonly List<ushort> PulseExtraValues = new List<ushort> { 1500, 2000, };

        /// <summary>
        /// Besides the 1 and 450 arguments, Values supplies 1500 and 2000 as extra entries; the
        /// same list object is handed to PulseTwoWidthLimit.
        /// </summary>
        public static Limit<ushort> PulseOneWidthLimit = new Limit<ushort>(1, 450, "")
        {
            Values = PulseExtraValues
        };

        public static Limit<ushort> PulseTwoWidthLimit = new Limit<ushort>(1, 450, "")
        {
            Values = PulseExtraValues
        };

        public static Limit<byte> PulseAlarmPeriodLimit = new Limit<byte>(1, 5, "");
        public static Limit<byte> PulseAlarmRepeatTimeLimit = new Limit<byte>(1, 24, "");

        /// <summary>
        /// The only limit here built with a non-empty third argument, F3.
        /// </summary>
        public static Limit<double> PulseMaxFlowLimit = new Limit<double>(0.001, 10000, "F3");

        public static EnumLimit<PulseTwoMode> PulseTwoModeValues = new EnumLimit<PulseTwoMode>
        {
            Values =
                Enum.GetValues(typeof(PulseTwoMode))
                    .Cast<PulseTwoMode>()
                    .ToList()
        };

        /// <summary>
        /// Takes every PulseOneMode, None included, while GetPulseOneModeValues leaves None
        /// out.
        /// </summary>
        public static EnumLimit<PulseOneMode> PulseOneModeValues = new EnumLimit<PulseOneMode>
        {
            Values =
                Enum.GetValues(typeof(PulseOneMode))
                    .Cast<PulseOneMode>()
                    .ToList()
        };

        public static EnumLimit<SonataOutputType> OutputTypes = new EnumLimit<SonataOutputType>(
            new List<SonataOutputType> { SonataOutputType.Q4_20, SonataOutputType.QMOD });

        /// <summary>
        /// Filled by calling GetPulseUnitValues during static initialization, so it carries the
        /// same four removals.
        /// </summary>
        public static EnumLimit<PulseUnit> PulseUnitValues = new EnumLimit<PulseUnit>
        {
            Values = GetPulseUnitValues().ToList()
        };

        public static ObservableCollection<DisplayMode> DisplayModes =
            new ObservableCollection<DisplayMode>(new List<DisplayMode>
            {
                DisplayMode.M3,
                DisplayMode.ACC,
            });

        /// <summary>
        /// Each call copies every PulseTwoMode into a new collection, so changes to the result do
        /// not reach PulseTwoModeValues.
        /// </summary>
        public static ObservableCollection<PulseTwoMode> GetPulseTwoModeValues()
        {
            return new ObservableCollection<PulseTwoMode>(Enum.GetValues(typeof(PulseTwoMode))
                .Cast<PulseTwoMode>());
        }

        public static ObservableCollection<PulseOneMode> GetPulseOneModeValues()
        {
            return new ObservableCollection<PulseOneMode>(Enum.GetValues(typeof(PulseOneMode))
                .Cast<PulseOneMode>()
                .Where(mode => mode != PulseOneMode.None));
        }

        public static ObservableCollection<PulseUnit> GetPulseUnitValues()
        {
            var units = new ObservableCollection<PulseUnit>(Enum.GetValues(typeof(PulseUnit))
                .Cast<PulseUnit>());
            // Remove returns false instead of throwing when a unit is absent, so each of these
            // lines leaves the collection unchanged if that member is missing.
            units.Remove(PulseUnit.L);
            units.Remove(PulseUnit._0_01m3);
            units.Remove(PulseUnit._0_001m3);
            units.Remove(PulseUnit.LIT);
            return units;
        }

        public static ObservableCollection<AlarmOverPulseMode> GetAlarmPulseModeValues()
        {
            return
                new ObservableCollection<AlarmOverPulseMode>(Enum.GetValues(typeof(AlarmOverPulseMode))
                    .Cast<AlarmOverPulseMode>());
        }

        /// <summary>
        /// Unlike the Allegro version, only Uk_3, Usgal_3, Igal_3, Gcal and GBTU are removed for
        /// every input. KBTU and MkBTU_J stay unless a branch below removes them, and MBTU is never
        /// removed.
        /// </summary>
        public static ObservableCollection<DisplayUnit> GetDisplayUnits(LCDType lcdType, HolidayMode holidayMode)
        {
            var modules = new ObservableCollection<DisplayUnit>(System.Enum.GetValues(typeof(DisplayUnit))
                .Cast<DisplayUnit>());

            modules.Remove(DisplayUnit.Uk_3);
            modules.Remove(DisplayUnit.Usgal_3);
            modules.Remove(DisplayUnit.Igal_3);

            modules.Remove(DisplayUnit.Gcal);
            modules.Remove(DisplayUnit.GBTU);

            // Test modes take precedence over lcdType and drop KBTU, MkBTU_J, Kwh, Mwh and GJ. For
            // ALLEGRO_SONATA outside test modes only KBTU and MkBTU_J are removed, and any other
            // LCD type keeps both.
            if (holidayMode == HolidayMode.TEST || holidayMode == HolidayMode.NORMAL_TEST)
            {
                modules.Remove(DisplayUnit.GBTU);
                modules.Remove(DisplayUnit.KBTU);
                modules.Remove(DisplayUnit.MkBTU_J);

                modules.Remove(DisplayUnit.Kwh);
                modules.Remove(DisplayUnit.Mwh);
                modules.Remove(DisplayUnit.GJ);
            }
            else if (lcdType == LCDType.ALLEGRO_SONATA)
            {
                modules.Remove(DisplayUnit.GBTU);
                modules.Remove(DisplayUnit.KBTU);
                modules.Remove(DisplayUnit.MkBTU_J);
            }

            return modules;
        }
    }
}
