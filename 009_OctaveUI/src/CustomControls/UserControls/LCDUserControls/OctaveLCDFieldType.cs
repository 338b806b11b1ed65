/*
 * Names each LCD segment or field this display type can show: alarm icons, flow direction arrows,
 * output labels, display modes, and volume, flow and temperature units. Values are implicit,
 * counting up from Attention = 0 in declaration order.
 */
namespace Octave.UI.CustomControls.UserControls.LCDUserControls
{
    public enum OctaveLCDFieldType
    {
        Attention,
        DirectionUpArrow,
        DirectionDownArrow,
        DirectionArrow,
        LowBattery,
        Tamper,
        ReverseFlow,
        Dry,
        Burst,
        Leak,
        Shabbat,
        AMITypeLabel,
        AMITypeValue,
        PulseOneLabel,
        PulseTwoLabel,
        MA420Label,
        Connection,
        DisplayModeNet,
        DisplayModeForward,
        DisplayModeBack,
        VolBarrelUnit,
        VolMeterCubeUnit,
        VolMixUnit,
        VolFeetCubeUnit,
        FlowMeter3HourUnit,
        FlowLiterSecUnit,
        FlowLiterMinUnit,
        FlowGalUnit,
        Celcius,
        Farhenheit,
        TemperatureError
    }
}
