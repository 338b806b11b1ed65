/*
 * LCD segments for this display variant, which adds NFC and litre units and has no reverse-flow or
 * temperature entries. Values count up from Attention = 0 in declaration order.
 */
namespace Octave.UI.CustomControls.UserControls.LCDUserControls
{
    public enum SonataLCDFieldType
    {
        Attention,
        DirectionUpArrow,
        DirectionDownArrow,
        DirectionArrow,
        LowBattery,
        Tamper,
        Dry,
        Burst,
        Leak,
        Shabbat,
        NFC,      
        
        VolMeterCubeUnit,
        VolGalUnit,
        VolFeetCubeUnit,
        VolLiterUnit,
        FlowMeter3HourUnit,
        FlowLiterSecUnit,
        FlowLiterHourUnit,
        FlowGpmUnit,
        FLOW_CFT,
    }
}
