/*
 * Wraps the single encoder output-pulses byte of ENCODER_MODE and copies it unchanged in both
 * directions.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EncoderModeDTO
    {
        public byte UCHEncoderOutPulses { get; set; }

        internal static EncoderModeDTO From(ENCODER_MODE pDataStructure)
        {
            return new EncoderModeDTO
            {
                UCHEncoderOutPulses = pDataStructure.uchEncoderOutPulses
            };
        }

        internal ENCODER_MODE ToStruct()
        {
            return new ENCODER_MODE { uchEncoderOutPulses = UCHEncoderOutPulses};
        }
    }
}
