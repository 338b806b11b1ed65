/*
 * Maps the three byte-sized A3G_DS_PARAMETERS settings (central frequency, output power, beacon
 * interval) to a class and back. Values are kept as raw bytes, with no unit conversion or range
 * check.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class A3GDsParametersDTO
    {
        public byte centralFrequency { get; set; }

        public byte outputPower { get; set; }

        public byte wbBeaconInterval { get; set; }

        internal static A3GDsParametersDTO From(A3G_DS_PARAMETERS pDataStructure)
        {
            return new A3GDsParametersDTO
            {
                centralFrequency = pDataStructure.centralFrequency,
                outputPower = pDataStructure.outputPower,
                wbBeaconInterval = pDataStructure.wbBeaconInterval
            };
        }

        /// <summary>
        /// The struct's reserved byte has no DTO property, so it is always sent as zero.
        /// </summary>
        internal A3G_DS_PARAMETERS ToStruct()
        {
            return new A3G_DS_PARAMETERS
            {
                centralFrequency = centralFrequency,
                outputPower = outputPower,
                wbBeaconInterval = wbBeaconInterval,
                reserved = 0
            };
        }
    }
}
