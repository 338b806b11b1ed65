/*
 * Mirrors the four pressure alarm settings of PressureAlarmDTO one to one, with no validation or
 * unit change: Update copies the values in, and ToDTO builds a fresh DTO from the current values.
 * The constructor and From both go through Update.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class PressureAlarm
    {
        //*************************************************************************************
        //Static Methods
        //*************************************************************************************
        public static PressureAlarm From(PressureAlarmDTO pPressureAlarmDTO)
        {
            return new PressureAlarm(pPressureAlarmDTO);
        }

        //*************************************************************************************
        //Methods
        //*************************************************************************************
        public PressureAlarm(PressureAlarmDTO pPressureAlarmDTO)
        {
            // The DTO must be non-null, since Update reads its members directly.
            Update(pPressureAlarmDTO);
        }
        
        public float ActThreshold { get; set; }

        public ushort StartDuration { get; set; }

        public ushort StopDuration { get; set; }

        public byte FilterDurationTime { get; set; }

        /// <summary>
        /// Each call returns a new DTO holding copies of these value-type settings, so changing it
        /// does not alter this object.
        /// </summary>
        public PressureAlarmDTO ToDTO()
        {
            var pressureAlarmDTO = new PressureAlarmDTO();

            pressureAlarmDTO.ActThreshold = ActThreshold;
            pressureAlarmDTO.StartDuration = StartDuration;
            pressureAlarmDTO.StopDuration = StopDuration;
            pressureAlarmDTO.FilterDurationTime = FilterDurationTime;

            return pressureAlarmDTO;
        }

        /// <summary>
        /// All four values are overwritten, including any set earlier through the property setters.
        /// </summary>
        public void Update(PressureAlarmDTO pPressureAlarmDTO)
        {
            ActThreshold = pPressureAlarmDTO.ActThreshold;
            StartDuration = pPressureAlarmDTO.StartDuration;
            StopDuration = pPressureAlarmDTO.StopDuration;
            FilterDurationTime = pPressureAlarmDTO.FilterDurationTime;
        }
    }
}
