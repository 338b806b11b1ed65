/*
 * Copies the positive and negative totals from a VolumeTotalizerDTO's DPositiveVolume and
 * DNegativeVolume into a plain object. The conversion runs only from DTO to object.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class VolumeTotalizer
    {
        public static VolumeTotalizer From(VolumeTotalizerDTO pVolumeTotalizerDTO)
        {
            return new VolumeTotalizer
            {
                NegativeVolume = pVolumeTotalizerDTO.DNegativeVolume,
                PositiveVolume = pVolumeTotalizerDTO.DPositiveVolume,
            };
        }

        public double PositiveVolume { get; set; }
        public double NegativeVolume { get; set; }

    }
}
