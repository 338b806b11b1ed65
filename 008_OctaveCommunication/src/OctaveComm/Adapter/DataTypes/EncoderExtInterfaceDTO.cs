/*
 * Combines the four parts of the extended encoder interface: parameters, mode, pulses and extended
 * config. It converts them to and from one NEW_ENCODER_INTERFACE struct by calling each part's own
 * From or ToStruct. The parameters, mode and pulses DTOs are also used by the older
 * EncoderInterfaceDTO. Only the config part differs, using EncoderExtConfigDTO here.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class EncoderExtInterfaceDTO
    {
        public EncoderPulsesDTO EncoderPulsesDTO { get; set; }

        public EncoderModeDTO EncoderModeDTO { get; set; }

        public EncoderParametersDTO EncoderParametersDTO { get; set; }

        public EncoderExtConfigDTO EncoderExtConfigDTO { get; set; }

        internal static EncoderExtInterfaceDTO From(NEW_ENCODER_INTERFACE pDataStruct)
        {
            return new EncoderExtInterfaceDTO()
            {
                EncoderParametersDTO = DataTypes.EncoderParametersDTO.From(pDataStruct.sNewEncoderParam),
                EncoderModeDTO = DataTypes.EncoderModeDTO.From(pDataStruct.sNewEncoderMode),
                EncoderPulsesDTO = DataTypes.EncoderPulsesDTO.From(pDataStruct.sNewEncoderPulses),
                EncoderExtConfigDTO = DataTypes.EncoderExtConfigDTO.From(pDataStruct.sNewEncoderConfig)
            };
        }

        /// <summary>
        /// All four nested DTOs must be non-null; a missing one throws a NullReferenceException
        /// before any struct is returned.
        /// </summary>
        internal NEW_ENCODER_INTERFACE ToStruct()
        {
            return new NEW_ENCODER_INTERFACE
            {
                sNewEncoderParam = EncoderParametersDTO.ToStruct(),
                sNewEncoderMode = EncoderModeDTO.ToStruct(),
                sNewEncoderPulses = EncoderPulsesDTO.ToStruct(),
                sNewEncoderConfig = EncoderExtConfigDTO.ToStruct()
            };
        }
    }
}
