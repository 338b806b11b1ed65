/*
 * Holds one unsigned 16-bit flow stage time value in a public field.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects {
    public class FlowStageTime {
        public ushort DflowStageTime;
    }
}
