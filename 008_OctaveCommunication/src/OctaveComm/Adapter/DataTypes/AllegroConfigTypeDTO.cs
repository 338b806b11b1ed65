/*
 * Mirrors one native configuration record as public fields: From copies struct to DTO and ToStruct
 * copies back field for field, so the two stay symmetric.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AllegroConfigTypeDTO
    {
        public float txFreq;
        public float rxFreq;
        public float spare1;
        public ushort allegro_ver;
        public uint allegro_sn;

        internal static AllegroConfigTypeDTO From(ALLEGRO_Config_Type pDataStructure)
        {
            return new AllegroConfigTypeDTO()
            {
                txFreq = pDataStructure.txFreq,
                rxFreq = pDataStructure.rxFreq,
                spare1 = pDataStructure.spare1,
                allegro_ver = pDataStructure.allegro_ver,
                allegro_sn = pDataStructure.allegro_sn
            };
        }

        /// <summary>
        /// The assignment order differs from From but has no effect. Every field From reads is
        /// written back, so a From then ToStruct round trip reproduces the struct's values.
        /// </summary>
        internal ALLEGRO_Config_Type ToStruct()
        {
            return new ALLEGRO_Config_Type
            {
                allegro_ver = this.allegro_ver,
                rxFreq = this.rxFreq,
                spare1 = this.spare1,
                txFreq = this.txFreq,
                allegro_sn = this.allegro_sn
            };
        }
    }
}
