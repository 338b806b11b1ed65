/*
 * Wraps the single ucLastStateMash byte of ACCM_LAST_STATE_MASH. From and ToStruct copy it across
 * unchanged, and no meaning is given to its values here.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AccmLastStateMashDTO
    {
        public byte ucLastStateMash { get; set; }
        internal static AccmLastStateMashDTO From(ACCM_LAST_STATE_MASH pDataStructure)
        {
            return new AccmLastStateMashDTO
            {
                ucLastStateMash = pDataStructure.ucLastStateMash
            };
        }

        internal ACCM_LAST_STATE_MASH ToStruct()
        {
            return new ACCM_LAST_STATE_MASH
            {
                ucLastStateMash = ucLastStateMash
            };
        }
    }
}
