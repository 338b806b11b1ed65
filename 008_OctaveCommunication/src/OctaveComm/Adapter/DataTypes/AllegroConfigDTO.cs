/*
 * Groups three native configuration sections into one object and converts them in both directions.
 * From builds each child DTO from the matching struct member, and ToStruct asks each child for its
 * struct, so a round trip is only as complete as the three child converters.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AllegroConfigDTO
    {
        public AllegroConfigTypeDTO allegroConfigTypeDTO { get; set; }

        public AllegroMBPartConfigDTO allegroMBPartConfTypeDTO { get; set; }

        public AllegroCommonConfigDTO allegroCommonConfTypeDTO { get; set; }

        internal static AllegroConfigDTO From(ALLEGRO_CONFIG pDataStructure)
        {
            return new AllegroConfigDTO()
            {
                allegroConfigTypeDTO = AllegroConfigTypeDTO.From(pDataStructure.allegro_config),
                allegroMBPartConfTypeDTO = AllegroMBPartConfigDTO.From(pDataStructure.sonata_config),
                allegroCommonConfTypeDTO = AllegroCommonConfigDTO.From(pDataStructure.common_config)
            };
        }

        /// <summary>
        /// Every child property must be set before this call, because a null child throws when its
        /// ToStruct is invoked.
        /// </summary>
        internal ALLEGRO_CONFIG ToStruct()
        {
            return new ALLEGRO_CONFIG()
            {
                allegro_config = allegroConfigTypeDTO.ToStruct(),
                sonata_config = allegroMBPartConfTypeDTO.ToStruct(),
                common_config = allegroCommonConfTypeDTO.ToStruct()
            };
        }
    }
}
