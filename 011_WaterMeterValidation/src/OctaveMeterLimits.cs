/*
 * Gives the Octave meter's display-unit choices by holiday mode, plus four static numeric limits
 * for the Q4_20 parameters.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Octave.WaterMeter.MeterLogic.DataObjects;
using WaterMeter.Validation.Limits;

namespace WaterMeter.Validation
{
    public static class OctaveMeterLimits
    {
        public static ObservableCollection<DisplayUnit> GetDisplayUnits(HolidayMode holidayMode)
        {
            var modules = new ObservableCollection<DisplayUnit>(System.Enum.GetValues(typeof(DisplayUnit))
                .Cast<DisplayUnit>());

            modules.Remove(DisplayUnit.MBTU);
            modules.Remove(DisplayUnit.KBTU);
            modules.Remove(DisplayUnit.MkBTU_J);

            // In either test mode the filtered list is discarded and rebuilt with exactly two
            // entries, FlowRateM3HVolumem3 then MBTU, so MBTU comes back even though it was
            // removed above.
            if (holidayMode == HolidayMode.NORMAL_TEST || holidayMode == HolidayMode.TEST)
            {
                modules.Clear();

                modules.Add(DisplayUnit.FlowRateM3HVolumem3);
                modules.Add(DisplayUnit.MBTU);
            }

            return modules;
        }

        /// <summary>
        /// Each of the four fields is its own Limit instance, built with -10000 and 9999; changing
        /// one does not change the others.
        /// </summary>
        public static class GetQ4_20_PARAM_Limit
        {
            public static Limit<double> MinLimit =
                new Limit<double>(-10000d, 9999d, "");

            public static Limit<double> MaxLimit =
                new Limit<double>(-10000d, 9999d, "");

            public static Limit<double> MinLowLimit =
                new Limit<double>(-10000d, 9999d, "");

            public static Limit<double> MinHighLimit =
                new Limit<double>(-10000d, 9999d, "");
        }
    }
}
