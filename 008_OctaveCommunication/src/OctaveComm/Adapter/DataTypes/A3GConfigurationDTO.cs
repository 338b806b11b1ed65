/*
 * Top-level A3G configuration that pairs the device parameters with the application parameters.
 * Each part is built through its own DTO's From and ToStruct, so the whole A3G_CONFIGURATION tree
 * converts in one call.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class A3GConfigurationDTO
    {
        public A3GParametersDTO a3GParam { get; set; }
        public A3GAppParametersDTO appParam { get; set; }

        internal static A3GConfigurationDTO From(A3G_CONFIGURATION pDataStructure)
        {
            return new A3GConfigurationDTO
            {
                a3GParam = A3GParametersDTO.From(pDataStructure.a3GParam),
                appParam = A3GAppParametersDTO.From(pDataStructure.appParam)
            };
        }

        /// <summary>
        /// Both a3GParam and appParam must be non-null here, or the call throws
        /// NullReferenceException.
        /// </summary>
        internal A3G_CONFIGURATION ToStruct()
        {
            return new A3G_CONFIGURATION
            {
                a3GParam = a3GParam.ToStruct(),
                appParam = appParam.ToStruct()
            };
        }
    }
}
