/*
 * Maps FLOW_DISPLAY_TIMING to a class with water-flow, delay and firmware-version bytes plus a
 * spare byte array, all passed through unchanged in both directions.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class FlowDisplayTimingDTO
    {
        public byte WaterFlow { get; set; }

        public byte Delay { get; set; }

        public byte FWVersion { get; set; }

        /// <summary>
        /// Spare is assigned by reference in both directions, so the DTO and the struct share one
        /// array. Its length is not checked here.
        /// </summary>
        public byte[] Spare { get; set; }

        internal static FlowDisplayTimingDTO From(FLOW_DISPLAY_TIMING pDataStructure)
        {
            return new FlowDisplayTimingDTO()
            {
                WaterFlow = pDataStructure.WaterFlow,
                Delay = pDataStructure.Delay,
                FWVersion = pDataStructure.FWVersion,
                Spare = pDataStructure.Spare
            };
        }

        internal FLOW_DISPLAY_TIMING ToStruct()
        {
            return new FLOW_DISPLAY_TIMING()
            {
                WaterFlow = WaterFlow,
                Delay = Delay,
                FWVersion = FWVersion,
                Spare = Spare
            };
        }
    }
}
