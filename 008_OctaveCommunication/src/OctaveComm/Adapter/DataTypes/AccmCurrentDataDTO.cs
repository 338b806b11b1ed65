/*
 * Combines a three-axis reading and a last-state byte into one object. Each half is handled by
 * AccmDataDTO or AccmLastStateMashDTO in both directions, and the struct field StateMashine maps
 * to AccmLastStateMash.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AccmCurrentDataDTO
    {
        public AccmDataDTO AccmData { get; set; }

        public AccmLastStateMashDTO AccmLastStateMash { get; set; }

        internal static AccmCurrentDataDTO From(ACCM_CURRENT_DATA pDataStruct)
        {
            return new AccmCurrentDataDTO
            {
                AccmData = AccmDataDTO.From(pDataStruct.Accm_Data),
                AccmLastStateMash = AccmLastStateMashDTO.From(pDataStruct.StateMashine)
            };
        }
        /// <summary>
        /// AccmData and AccmLastStateMash must both be non-null, or this throws
        /// NullReferenceException.
        /// </summary>
        internal ACCM_CURRENT_DATA ToStruct()
        {
            return new ACCM_CURRENT_DATA
            {
                Accm_Data = this.AccmData.ToStruct(),
                StateMashine = this.AccmLastStateMash.ToStruct()
            };
        }


    }

}
