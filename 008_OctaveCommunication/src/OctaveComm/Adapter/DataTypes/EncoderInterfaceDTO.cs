/*
 * Combines the pulses, mode and config-plus-parameters parts of the encoder interface into one
 * DTO. It converts them to and from the native ENCODER_INTERFACE struct. Each part's own From or
 * ToStruct does the copying.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EncoderInterfaceDTO
    {
        public EncoderPulsesDTO EncoderPulsesDTO { get; set; }

        public EncoderModeDTO EncoderModeDTO { get; set; }

        public EncoderConfigParamsDTO EncoderConfigParamsDTO { get; set; }

        internal static EncoderInterfaceDTO From(ENCODER_INTERFACE pDataStruct)
        {
            return new EncoderInterfaceDTO
            {
                EncoderConfigParamsDTO = DataTypes.EncoderConfigParamsDTO.From(pDataStruct.strtENCODER_CONFIG_PARAM),
                EncoderModeDTO = DataTypes.EncoderModeDTO.From(pDataStruct.strtENCODER_MODE),
                EncoderPulsesDTO = DataTypes.EncoderPulsesDTO.From(pDataStruct.strtENCODER_PULSES)
            };
        }

        /// <summary>
        /// Needs all three nested DTOs set; EncoderConfigParamsDTO also needs both of its own
        /// children set.
        /// </summary>
        internal ENCODER_INTERFACE ToStruct()
        {
            return new ENCODER_INTERFACE
            {
                strtENCODER_CONFIG_PARAM = EncoderConfigParamsDTO.ToStruct(),
                strtENCODER_MODE = EncoderModeDTO.ToStruct(),
                strtENCODER_PULSES = EncoderPulsesDTO.ToStruct()
            };
        }
    }
}
