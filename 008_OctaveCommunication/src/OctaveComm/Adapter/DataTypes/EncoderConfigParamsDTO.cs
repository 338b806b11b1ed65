/*
 * Pairs encoder settings with encoder parameters and moves both between the native
 * ENCODER_CONFIG_PARAM struct and a managed object. Each direction calls the matching From or
 * ToStruct on the two nested DTOs, so the nested types do all the field copying.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EncoderConfigParamsDTO
    {
        internal static EncoderConfigParamsDTO From(ENCODER_CONFIG_PARAM pStrtEncoderConfigParam)
        {
            return new EncoderConfigParamsDTO()
            {
                EncoderConfigurationDTO = DataTypes.EncoderConfigurationDTO.From(pStrtEncoderConfigParam.strtENCODER_CONFIG),
                EncoderParametersDTO = DataTypes.EncoderParametersDTO.From(pStrtEncoderConfigParam.strtENCODER_PARAM)
            };
        }

        public EncoderParametersDTO EncoderParametersDTO { get; set; }

        public EncoderConfigurationDTO EncoderConfigurationDTO { get; set; }

        /// <summary>
        /// Both nested DTOs must be set before this is called; a null EncoderConfigurationDTO or
        /// EncoderParametersDTO throws a NullReferenceException here.
        /// </summary>
        internal ENCODER_CONFIG_PARAM ToStruct()
        {
            return new ENCODER_CONFIG_PARAM
            {
                strtENCODER_CONFIG = EncoderConfigurationDTO.ToStruct(),
                strtENCODER_PARAM = EncoderParametersDTO.ToStruct()
            };
        }
    }
}
