/*
 * Holds one pressure alarm setting copied from the PS_ALARM struct and back: an activation
 * threshold, start and stop durations, and a filter duration. PressureSensorCfgDTO keeps two of
 * these, one for the low alarm and one for the high alarm.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class PressureAlarmDTO
    {
        public float ActThreshold { get; set; }
        public ushort StartDuration { get; set; }
        public ushort StopDuration { get; set; }
        public byte FilterDurationTime { get; set; }

        internal static PressureAlarmDTO From(PS_ALARM pDataStructure)
        {
            return new PressureAlarmDTO
            {
                ActThreshold = pDataStructure.actThreshold,
                StartDuration = pDataStructure.startDuration,
                StopDuration = pDataStructure.stopDuration,
                FilterDurationTime = pDataStructure.filterDurationTime
            };
        }

        /// <summary>
        /// Each call returns a new struct filled from the current properties. The durations keep
        /// whatever units the struct uses, since no conversion happens here.
        /// </summary>
        internal PS_ALARM ToStruct()
        {
            return new PS_ALARM()
            {
                actThreshold = this.ActThreshold,
                startDuration = this.StartDuration,
                stopDuration = this.StopDuration,
                filterDurationTime = this.FilterDurationTime,
            };
        }
    }
}
