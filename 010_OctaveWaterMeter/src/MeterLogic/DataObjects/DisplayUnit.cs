/*
 * Display unit codes; the first twelve members, 0x00 to 0x0B, each name a flow-rate unit paired
 * with a volume unit.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Codes 0x00 to 0x21 are contiguous. MbusDisplayUnit reuses three of them.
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
        /// <summary>
        /// From 0x0C on, names no longer follow the FlowRate...Volume... pattern.
        /// </summary>
        Usgal_3 = 0x0C,
        Igal_3 = 0x0D,
        Uk_3 = 0x0E,
        Lb = 0x0F,
        N_m3 = 0x10,
        Kwh = 0x11,
        Mwh = 0x12,
        GJ = 0x13,
        Gcal = 0x14,
        KBTU = 0x15,
        MBTU = 0x16,
        MkBTU_J = 0x17,
        GBTU = 0x18,
        PERCENT = 0x19,
        mA = 0x1A,
        I = 0x1B,
        I2 = 0x1C,
        I3 = 0x1D,
        /// <summary>
        /// Rsvd1 to Rsvd3 fill 0x1E to 0x20, leaving SEPERATOR_B as the last code.
        /// </summary>
        Rsvd1 = 0x1E,
        Rsvd2 = 0x1F,
        Rsvd3 = 0x20,
        SEPERATOR_B = 0x21,
    }
}
