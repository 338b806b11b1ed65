/*
 * Holds one set of ASIC settings as six ushort properties and converts them to and from the native
 * struct. From and ToStruct copy the same six values and rename only the struct's lowercase loopc
 * to Loopc, so a round trip returns the values unchanged.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AsicConfigurationSetDTO
    {
        internal static AsicConfigurationSetDTO From(ASIC_CONFIG_SET pDataStruct)
        {
            return new AsicConfigurationSetDTO()
            {
                Anasample = pDataStruct.Anasample,
                Loopc = pDataStruct.loopc,
                PtrigLevel = pDataStruct.PtrigLevel,
                PulseWidth = pDataStruct.PulseWidth,
                Smark = pDataStruct.Smark,
                Sspace = pDataStruct.Sspace,
            };
        }
        public ushort Loopc
        {
            get; set;
        }
        public ushort Sspace
        {
            get; set;
        }
        public ushort Smark
        {
            get; set;
        }
        public ushort PulseWidth
        {
            get; set;
        }
        public ushort PtrigLevel
        {
            get; set;
        }
        public ushort Anasample
        {
            get; set;
        }

        /// <summary>
        /// Every property is a ushort on both sides, so nothing is narrowed or cast. A property
        /// that was never set goes out as zero, the default for ushort.
        /// </summary>
        internal ASIC_CONFIG_SET ToStruct()
        {
            return new ASIC_CONFIG_SET()
            {
                Anasample = Anasample,
                PtrigLevel = PtrigLevel,
                PulseWidth = PulseWidth,
                Smark = Smark,
                Sspace = Sspace,
                loopc = Loopc
            };
        }
    }
}
