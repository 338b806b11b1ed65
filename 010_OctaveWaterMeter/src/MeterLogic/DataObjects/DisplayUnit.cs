namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Codes 0x00 to 0x0B are contiguous. MbusDisplayUnit reuses three of them.
    /// </summary>
    public enum DisplayUnit
    {
        FlowRateM3HVolumem3 = 0x00,
        FlowRateltSVolumem3 = 0x01,
        FlowRateGPMVolumeGal = 0x02,
        FlowRateGPMVolumeFT3 = 0x03,
        FlowRateGPMVolumeAF = 0x04,
        FlowRateIGPMVolumeImpGal = 0x05,
        FlowRateGPMVolumeAI = 0x06,

        FlowRateBPMVolumeBarrel = 0x07,
        FlowRateLtMVolumem3 = 0x08,

        FlowRateLtHVolumem3 = 0x09,
        FlowRateLtHVolumeL = 0x0A,
        FlowRateLtSVolumeL = 0x0B,
    }
}
