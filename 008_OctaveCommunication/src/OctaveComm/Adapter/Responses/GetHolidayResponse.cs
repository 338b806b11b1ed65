using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    /* Holiday are kept in the meter according to UTC timing.
     * WMBus take the time used by the meter - UTC time.
     * The GUI should get the time using the same kind as the meter so it will display the correct date/time.
     */
    public class GetHolidayResponse : MeterResponseBase
    {
        /// <summary>
        /// Times in this payload follow the meter's UTC clock.
        /// </summary>
        public HolidayDTO HolidayDTO { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.Holiday;
    }
}
