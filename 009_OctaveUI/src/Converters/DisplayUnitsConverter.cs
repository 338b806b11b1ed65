using Octave.UI.Enums;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.WaterMeter.MeterLogic.Converters;

namespace Octave.UI.Converters
{
    /// <summary>
    /// The unit texts of the current meter's display units, for example "GPM" for the flow.
    /// </summary>
    public static class DisplayUnitsConverter
    {
        public static string CurrentFlowUnit()
        {
            return EnumTranslator.TranslateEnum(UnitsConverter.FlowRateUnitsFromDisplayUnits(IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().DisplayProperties.Units));
        }

        public static string CurrentVolumeUnit()
        {
            return EnumTranslator.TranslateEnum(UnitsConverter.VolumeUnitsFromDisplayUnits(IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().DisplayProperties.Units));
        }
    }
}
