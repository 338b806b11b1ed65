/*
 * Returns the display units an Octave meter may show, chosen by holiday mode; the shared
 * connection details come from the ValidationMananer base class.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Octave.WaterMeter.MeterLogic.DataObjects;
using WaterMeter.Validation.Limits;

namespace WaterMeter.Validation
{
    public class OctaveValidationManager : ValidationMananer
    {
        public static ObservableCollection<DisplayUnit> GetDisplayUnits(HolidayMode holidayMode)
        {
            var modules = new ObservableCollection<DisplayUnit>(System.Enum.GetValues(typeof(DisplayUnit))
                .Cast<DisplayUnit>());

            modules.Remove(DisplayUnit.MBTU);
            modules.Remove(DisplayUnit.KBTU);
            modules.Remove(DisplayUnit.MkBTU_J);

            // In test modes Clear drops the filtered list, and the two units added afterwards form
            // the whole result. Every other mode keeps all units except MBTU, KBTU and MkBTU_J.
            if (holidayMode == HolidayMode.NORMAL_TEST || holidayMode == HolidayMode.TEST)
            {
                modules.Clear();

                modules.Add(DisplayUnit.FlowRateM3HVolumem3);
                modules.Add(DisplayUnit.MBTU);
            }

            return modules;
        }
    }
}
