/*
 * Builds a snapshot of extended debug data from a DebugExtParamsDTO: the nested DebugParams,
 * positive and negative volumes, alarm enables and a time stamp. The class offers no ToDTO or
 * comparison.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="DebugExtParams" />
    /// </summary>
    public class DebugExtParams
    {
        public static DebugExtParams From(DebugExtParamsDTO pDebugExtParamsDTO)
        {
            return new DebugExtParams()
            {
                DebugParams = DebugParams.From(pDebugExtParamsDTO.DebugParams),
                PositiveVolume = pDebugExtParamsDTO.PositiveVolume,
                NegativeVolume = pDebugExtParamsDTO.NegativeVolume,
                AlarmsEnable = pDebugExtParamsDTO.AlarmsEnable,
                StampDateTime = pDebugExtParamsDTO.StampDateTime
            };
        }

        /// <summary>
        /// Gets or sets the DebugParams
        /// </summary>
        public DebugParams DebugParams { get; set; }

        /// <summary>
        /// The setter is private, so outside code cannot change the stamp after From sets it.
        /// </summary>
        public DateTime StampDateTime { get; private set; }
        public double PositiveVolume { get; set; }
        public double NegativeVolume { get; set; }
        public AlarmDef AlarmsEnable { get; set; }
    }
}
