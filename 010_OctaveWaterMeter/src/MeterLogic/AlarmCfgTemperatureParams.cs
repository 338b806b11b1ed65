/*
 * Holds the temperature alarm settings (a read counter plus ON and OFF thresholds) and converts
 * them to and from the communication DTO. The DTO constructor and From both route through Update,
 * while the copy constructor copies the fields directly. A new field needs matching changes in
 * Update, the copy constructor, Equals and ToDTO.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic
{
    public class AlarmCfgTemperatureParams
    {
        public static AlarmCfgTemperatureParams From(AlarmCfgTemperatureParamsDTO pAlarmCfgDTO)
        {
            return new AlarmCfgTemperatureParams(pAlarmCfgDTO);
        }

        public AlarmCfgTemperatureParams(AlarmCfgTemperatureParamsDTO pAlarmCfgDTO)
        {
            Update(pAlarmCfgDTO);
        }

        public AlarmCfgTemperatureParams(AlarmCfgTemperatureParams pAlarmCfg)
        {
            CounterRead = pAlarmCfg.CounterRead;
            ThresholdOn = pAlarmCfg.ThresholdOn;
            ThresholdOff = pAlarmCfg.ThresholdOff;
        }

        /// <summary>
        /// Value comparison of all three fields. It does not override instance Equals, so == still
        /// compares references. A null argument throws NullReferenceException.
        /// </summary>
        public static bool Equals(AlarmCfgTemperatureParams obj1, AlarmCfgTemperatureParams obj2)
        {
            return obj1.CounterRead == obj2.CounterRead &&
                   obj1.ThresholdOn == obj2.ThresholdOn &&
                   obj1.ThresholdOff == obj2.ThresholdOff;
        }

        /// <summary>
        /// Holds 0 to 65535, carried unchanged to and from the DTO.
        /// </summary>
        public ushort CounterRead { get; set; }

        /// <summary>
        /// Holds 0 to 255, as does ThresholdOff.
        /// </summary>
        public byte ThresholdOn { get; set; }

        public byte ThresholdOff { get; set; }

        public AlarmCfgTemperatureParamsDTO ToDTO()
        {
            return new AlarmCfgTemperatureParamsDTO
                {
                    CounterRead = CounterRead,
                    ThresholdOn = ThresholdOn,
                    ThresholdOff = ThresholdOff
                };
        }

        public void Update(AlarmCfgTemperatureParamsDTO pAlarmCfgDTO)
        {
            CounterRead = pAlarmCfgDTO.CounterRead;
            ThresholdOn = pAlarmCfgDTO.ThresholdOn;
            ThresholdOff = pAlarmCfgDTO.ThresholdOff;
        }
    }
}
