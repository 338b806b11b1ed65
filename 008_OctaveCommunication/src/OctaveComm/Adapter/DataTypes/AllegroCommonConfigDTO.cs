/*
 * Holds the common configuration block of ALLEGRO_Common_Conf_Type in public fields rather than
 * properties. All eight members, spares included, are copied in both directions.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AllegroCommonConfigDTO
    {
        public byte DisplayResolution;

        public byte DisplayUnits;

        public byte spare3;

        public byte amr_factor;

        public byte SelfActivationOnOff;

        public byte operationMode;

        /// <summary>
        /// Some DTOs in this folder zero their spare fields, but here spare1, spare2 and spare3 are
        /// read from the struct and written back. Values read from a device therefore return
        /// unchanged.
        /// </summary>
        public uint spare1;

        public uint spare2;

        internal static AllegroCommonConfigDTO From(ALLEGRO_Common_Conf_Type pDataStructure)
        {
            return new AllegroCommonConfigDTO
            {
                DisplayResolution = pDataStructure.DisplayResolution,
                DisplayUnits = pDataStructure.DisplayUnits,
                spare3 = pDataStructure.spare3,
                amr_factor = pDataStructure.amr_factor,
                SelfActivationOnOff = pDataStructure.SelfActivationOnOff,
                operationMode = pDataStructure.operationMode,
                spare1 = pDataStructure.spare1,
                spare2 = pDataStructure.spare2
            };
        }
        /// <summary>
        /// All eight DTO fields are written back, including the three spares, so none is forced to
        /// a default.
        /// </summary>
        internal ALLEGRO_Common_Conf_Type ToStruct()
        {
            return new ALLEGRO_Common_Conf_Type
            {
                amr_factor = this.amr_factor,
                DisplayResolution = this.DisplayResolution,
                DisplayUnits = this.DisplayUnits,
                operationMode = this.operationMode,
                SelfActivationOnOff = this.SelfActivationOnOff,
                spare1 = this.spare1,
                spare2 = this.spare2,
                spare3 = this.spare3
            };
        }
    }
}
