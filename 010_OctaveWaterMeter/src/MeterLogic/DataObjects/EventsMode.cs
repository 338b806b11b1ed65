/*
 * Holds an events mode and sends it as the numeric OnOff byte of an EventsOnOffDTO.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects {
    public class EventsMode {
        public EventsModeType Mode { get; set; }

        public EventsOnOffDTO ToDTO() {
            return new EventsOnOffDTO() { OnOff = (byte)(this.Mode) };
        }
    }
}
