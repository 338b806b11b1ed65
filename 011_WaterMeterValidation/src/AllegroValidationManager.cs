/*
 * Supplies the allowed values for Allegro meter settings: interface period, output types,
 * resolution and unit choices, an alarm bit mask and display modes. Each setting is offered twice:
 * as a static field built once when the type loads and shared by every caller, and as an instance
 * getter that builds a new object on each call. GetDisplayUnits starts from every DisplayUnit
 * member and removes entries in steps, first a fixed set and then more depending on holiday mode
 * or LCD type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Octave.WaterMeter.MeterLogic.DataObjects;
using WaterMeter.Validation.Limits;

namespace WaterMeter.Validation
{
    public class AllegroValidationManager : ValidationMananer
    {
        /// <summary>
        /// One instance shared by every caller; GetInterfacePeriodLimit builds a separate Limit
        /// from the same 1 and 65535 arguments each time it is called.
        /// </summary>
        public static Limit<ushort> InterfacePeriodLimit = new Limit<ushort>(1, 65535, "");

        public static EnumLimit<SonataOutputType> OutputTypes =
            new EnumLimit<SonataOutputType>(
                new List<SonataOutputType> { SonataOutputType.Q4_20, SonataOutputType.QMOD });

        /// <summary>
        /// Takes every AllegroResolutionDisplay member in the order Enum.GetValues returns them,
        /// which is sorted by underlying value.
        /// </summary>
        public static EnumLimit<AllegroResolutionDisplay> ResolutionValues =
            new EnumLimit<AllegroResolutionDisplay>(Enum.GetValues(typeof(AllegroResolutionDisplay))
                .Cast<AllegroResolutionDisplay>());

        public static EnumLimit<DisplayUnit> ModuleUnitsValues =
            new EnumLimit<DisplayUnit>(Enum.GetValues(typeof(DisplayUnit))
                .Cast<DisplayUnit>());

        /// <summary>
        /// The static mask is 0x80AF, while GetAlarms passes 0xAF, so a caller gets a different
        /// mask depending on which of the two it uses: they differ in the 0x8000 bit.
        /// </summary>
        public static BitLimit<ushort> Alarms = new BitLimit<ushort>(0x80AF);

        /// <summary>
        /// A single mutable collection shared by every reader, so a change made through one
        /// reference is seen by all of them; GetDisplayModes instead returns a fresh list on each
        /// call.
        /// </summary>
        public static ObservableCollection<DisplayMode> DisplayModes =
            new ObservableCollection<DisplayMode>(new List<DisplayMode>
            {
                DisplayMode.M3,
                DisplayMode.ACC,
            });

        public Limit<ushort> GetInterfacePeriodLimit()
        {
            return new Limit<ushort>(1, 65535, "");
        }

        public EnumLimit<SonataOutputType> GetOutputTypes()
        {
            return new EnumLimit<SonataOutputType>(
                new List<SonataOutputType> { SonataOutputType.Q4_20, SonataOutputType.QMOD });
        }

        public EnumLimit<AllegroResolutionDisplay> GetResulutionValues()
        {
            return new EnumLimit<AllegroResolutionDisplay>(Enum.GetValues(typeof(AllegroResolutionDisplay))
                .Cast<AllegroResolutionDisplay>());
        }

        public EnumLimit<DisplayUnit> GetModuleUnitsValues()
        {
            return new EnumLimit<DisplayUnit>(Enum.GetValues(typeof(DisplayUnit))
                .Cast<DisplayUnit>());
        }

        public BitLimit<ushort> GetAlarms()
        {
            return new BitLimit<ushort>(0xAF);
        }

        public IEnumerable<DisplayMode> GetDisplayModes()
        {
            return new List<DisplayMode>
            {
                DisplayMode.M3,
                DisplayMode.ACC,
            };
        }

        /// <summary>
        /// Remove returns false and leaves the collection as it is when the unit is already gone,
        /// so naming a unit a second time in the branches below changes nothing.
        /// </summary>
        public static ObservableCollection<DisplayUnit> GetDisplayUnits(LCDType lcdType, HolidayMode holidayMode)
        {
            var modules = new ObservableCollection<DisplayUnit>(Enum.GetValues(typeof(DisplayUnit))
                .Cast<DisplayUnit>());

            // These removals run for every holiday mode and LCD type, before either branch is
            // checked.
            modules.Remove(DisplayUnit.Uk_3);
            modules.Remove(DisplayUnit.Usgal_3);
            modules.Remove(DisplayUnit.Igal_3);

            modules.Remove(DisplayUnit.Gcal);
            modules.Remove(DisplayUnit.GBTU);
            modules.Remove(DisplayUnit.KBTU);
            modules.Remove(DisplayUnit.MkBTU_J);
            modules.Remove(DisplayUnit.MBTU);

            // Test modes are checked before lcdType, so they take effect whatever the LCD type is;
            // on top of the fixed removals they also drop Kwh, Mwh and GJ.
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
