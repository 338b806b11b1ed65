/*
 * Copies encoder pulse output settings between the native ENCODER_PULSES struct and a DTO: pulse
 * width, unit, pulse mode and resolution. From and ToStruct move the four values unchanged.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EncoderPulsesDTO
    {
        internal static EncoderPulsesDTO From(ENCODER_PULSES pDataStruct)
        {
            return new EncoderPulsesDTO()
            {
                Resolution = pDataStruct.Resolution,
                UchPulseMode = pDataStruct.uchPulseMode,
                UchUnit = pDataStruct.uchUnit,
                UshPulseWidth = pDataStruct.ushPulseWidth
            };
        }

        public ushort UshPulseWidth { get; set; }

        public byte UchUnit { get; set; }

        public byte UchPulseMode { get; set; }

        public ushort Resolution { get; set; }

        /// <summary>
        /// Values go back unchanged, so the ushort width and resolution keep the full range the
        /// struct allows.
        /// </summary>
        internal ENCODER_PULSES ToStruct()
        {
            return new ENCODER_PULSES()
            {
                Resolution = Resolution,
                uchPulseMode = UchPulseMode,
                uchUnit = UchUnit,
                ushPulseWidth = UshPulseWidth
            };
        }
    }
}
