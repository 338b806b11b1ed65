/*
 * Output module codes, each tagged with a DisplayOrder attribute from Octave.Infra.Extensions.
 */
using Octave.Infra.Extensions;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// DisplayOrder equals the value for every member. Values 1 to 4, 6, 8, 12 and 13 match OutputType.
    /// </summary>
    public enum SonataOutputType
    {
        [DisplayOrder(0)]
        NoOutput = 0,
        [DisplayOrder(1)]
        Pulse = 1,
        [DisplayOrder(2)]
        Q4_20 = 2,
        [DisplayOrder(3)]
        Encoder = 3,
        [DisplayOrder(4)]
        Contazara = 4,
        [DisplayOrder(6)]
        QMOD = 6,
        [DisplayOrder(5)]
        A3gNB = 5,
        [DisplayOrder(7)] 
        A3gDS = 7,
        [DisplayOrder(8)]
        WMbusHeat = 8,
        /// <summary>
        /// Values jump from 8 to 12; codes 9 to 11 are unused here, whereas OutputType uses 11.
        /// </summary>
        [DisplayOrder(12)] 
        ExtendedEncoder = 12,
        [DisplayOrder(13)]
        Allegro = 13,
        /// <summary>
        /// CzNBIoT through LORA, 14 to 16, have no counterpart value in OutputType.
        /// </summary>
        [DisplayOrder(14)] 
        CzNBIoT = 14,
        [DisplayOrder(15)]  
        WtNBIoT = 15,
        [DisplayOrder(16)] 
        LORA = 16
    }
}
