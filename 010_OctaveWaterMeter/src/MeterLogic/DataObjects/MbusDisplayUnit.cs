/*
 * Three unit codes that share values and names with DisplayUnit.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum MbusDisplayUnit
    {
        FlowRateM3HVolumem3 = 0x00,
        FlowRateGPMVolumeGal = 0x02,
        FlowRateGPMVolumeFT3 = 0x03
    }
}
