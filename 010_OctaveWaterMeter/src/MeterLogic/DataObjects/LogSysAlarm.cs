using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Logging system alarm mode - selecting the cases we save a log about.
    /// </summary>
    public class LogSysAlarm
    {

        /// <summary>
        /// Creates a log system alarm object from an existing LogSysAlarmDTO object. 
        /// (object created in the Communication project by receiving a response from the MTR).
        /// </summary>
        /// <param name="pLogSysAlarmDTO"> The log system alarm DTO object. </param>
        public static LogSysAlarm From(LogSysAlarmDTO pLogSysAlarmDTO)
        {
            // Builds the object from the device's mask through Update.
            return new LogSysAlarm(pLogSysAlarmDTO);
        }

        /// <summary>
        /// Constructor from a LogSysAlarmDTO object.
        /// </summary>
        /// <param name="pLogSysAlarmDTO"> The LogSysAlarmDTO object. </param>
        public LogSysAlarm(LogSysAlarmDTO pLogSysAlarmDTO)
        {
            Update(pLogSysAlarmDTO); ;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="pLogSysAlarm"> The log system alarm object to copy. </param>
        public LogSysAlarm(LogSysAlarm pLogSysAlarm)
        {
            Enable = pLogSysAlarm.Enable;
        }

        /// <summary>
        /// Default constructor - not logging any of the deatils of the system alarm.
        /// </summary>
        public LogSysAlarm()
        {
            // The default value is the mask value 0, meaning no system alarm details are logged.
            Enable = default(LogSysAlarmMask);
        }

        #region Public Properties

        public LogSysAlarmMask Enable { get; set; }
        #endregion

        #region Public functions
        /// <summary>
        /// Converts a <see cref="LogSysAlarm"/> object to a LogSysAlarmDTO object,
        /// which is the type the needed when sending a request to the MTR.
        /// </summary>
        /// <returns> A <see cref="LogSysAlarm"/> equivalent to the calling object values. </returns>
        public LogSysAlarmDTO ToDTO()
        {
            // The flags are sent as a 16-bit mask.
            return new LogSysAlarmDTO() { Mask = (ushort)Enable };
        }

        /// <summary>
        /// Updates the <see cref="LogSysAlarm"/> object from a LogSysAlarmDTO object.
        /// </summary>
        /// <param name="pLogSysAlarmDTO"> A <see cref="LogSysAlarm"/> object with the new values. </param>
        public void Update(LogSysAlarmDTO pLogSysAlarmDTO)
        {
            // The cast is unchecked; unnamed bits are kept and compared in Equals.
            Enable = (LogSysAlarmMask)pLogSysAlarmDTO.Mask;
        }

        #endregion

        #region Static functions

        /// <summary>
        /// Compares between two <see cref="LogSysAlarm"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are equal or not. </returns>
        public static bool Equals(LogSysAlarm obj1, LogSysAlarm obj2)
        {
            return obj1.Enable == obj2.Enable;
        }

        /// <summary>
        /// Compares between two <see cref="LogSysAlarm"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are not equal or equal. </returns>
        public static bool NotEquals(LogSysAlarm obj1, LogSysAlarm obj2)
        {
            return !Equals(obj1, obj2);
        }

        #endregion
    }
}
