/*
 * Output module codes tagged with DisplayOrder; ordered by DisplayOrder, PulseAndMA420 (value 11,
 * order 3) follows MA420 and ExtendedEncoder (value 12, order 5) follows Encoder.
 */
using Octave.Infra.Extensions;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum OutputType
    {
        [DisplayOrder(0)]
        NoOutput = 0,
        [DisplayOrder(1)]
        Pulse = 1,
        [DisplayOrder(2)]
        MA420 = 2,
        [DisplayOrder(4)]
        Encoder = 3,
        [DisplayOrder(6)]
        Contazara = 4,
        [DisplayOrder(7)]
        Modbus = 6,
        [DisplayOrder(8)]
        Mbus = 8,
        [DisplayOrder(3)]
        PulseAndMA420 = 11,
        [DisplayOrder(5)]
        ExtendedEncoder = 12,
        [DisplayOrder(13)]
        Allegro = 13
    }
}
