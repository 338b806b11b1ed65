/*
 * Turns an LCD update DTO into a temperature reading with a validity flag, treating the byte
 * values 254 and 255 as markers that mean no usable temperature.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class OctaveLCDEvent
    {
        private const byte TemperatureValidValue = 254;
        private const byte TemperatureVisibleValue = 255;

        public bool TemperarureValid { get; set; }

        public byte TemperarureValue { get; set; }

        public static OctaveLCDEvent From(OctaveLCDUpdateDTO pOctaveLCDUpdateDTO)
        {
            OctaveLCDEvent @event = new OctaveLCDEvent();

            // Both markers give a valid flag of false and leave TemperarureValue at 0; any other
            // byte, such as 23, is copied over and flagged valid.
            if (pOctaveLCDUpdateDTO.Temperature == TemperatureValidValue)
            {
                @event.TemperarureValid = false;
            }
            else if (pOctaveLCDUpdateDTO.Temperature == TemperatureVisibleValue)
            {
                @event.TemperarureValid = false;
            }
            else
            {
                @event.TemperarureValue = pOctaveLCDUpdateDTO.Temperature;
                @event.TemperarureValid = true;
            }

            return @event;
        }
    }
}
