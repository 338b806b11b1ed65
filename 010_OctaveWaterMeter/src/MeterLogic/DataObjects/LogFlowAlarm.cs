using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Logging flow alarm mode - selecting the cases we save a log about.
    /// </summary>
    public class LogFlowAlarm
    {

        /// <summary>
        /// Creates a log flow alarm object from an existing LogFlowAlarmDTO object. 
        /// (object created in the Communication project by receiving a response from the MTR).
        /// </summary>
        /// <param name="pLogFlowAlarmDTO"> The log flow alarm DTO object. </param>
        public static LogFlowAlarm From(LogFlowAlarmDTO pLogFlowAlarmDTO)
        {
            // Builds the object from the device's mask through Update.
            return new LogFlowAlarm(pLogFlowAlarmDTO);
        }

        /// <summary>
        /// Constructor from a LogFlowAlarmDTO object.
        /// </summary>
        /// <param name="pLogFlowAlarmDTO"> The LogFlowAlarmDTO object. </param>
        public LogFlowAlarm(LogFlowAlarmDTO pLogFlowAlarmDTO)
        {
            Update(pLogFlowAlarmDTO); ;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="pLogFlowAlarm"> The log flow alarm object to copy. </param>
        public LogFlowAlarm(LogFlowAlarm pLogFlowAlarm)
        {
            Enable = pLogFlowAlarm.Enable;
        }

        /// <summary>
        /// Default constructor - not logging any of the deatils of the flow alarm.
        /// </summary>
        public LogFlowAlarm()
        {
            // The default value is the mask value 0, meaning no flow alarm details are logged.
            Enable = default(LogFlowAlarmMask);
        }

        #region Public Properties

        public LogFlowAlarmMask Enable { get; set; }
        #endregion

        #region Public functions
        /// <summary>
        /// Converts a <see cref="LogFlowAlarm"/> object to a LogFlowAlarmDTO object,
        /// which is the type the needed when sending a request to the MTR.
        /// </summary>
        /// <returns> A <see cref="LogFlowAlarm"/> equivalent to the calling object values. </returns>
        public LogFlowAlarmDTO ToDTO()
        {
            // Enum flag bits are sent as they are in a 16-bit mask; bits above 16 would be cut
            // off.
            return new LogFlowAlarmDTO() {Mask = (ushort)Enable};
        }

        /// <summary>
        /// Updates the <see cref="LogFlowAlarm"/> object from a LogFlowAlarmDTO object.
        /// </summary>
        /// <param name="pLogFlowAlarmDTO"> A <see cref="LogFlowAlarm"/> object with the new values. </param>
        public void Update(LogFlowAlarmDTO pLogFlowAlarmDTO)
        {
            // The cast is unchecked, so mask bits without a named flag are kept and take part in
            // Equals.
            Enable = (LogFlowAlarmMask) pLogFlowAlarmDTO.Mask;
        }

        #endregion

        #region Static functions

        /// <summary>
        /// Compares between two <see cref="LogFlowAlarm"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are equal or not. </returns>
        public static bool Equals(LogFlowAlarm obj1, LogFlowAlarm obj2)
        {
            return obj1.Enable == obj2.Enable;
        }

        /// <summary>
        /// Compares between two <see cref="LogFlowAlarm"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are not equal or equal. </returns>
        public static bool NotEquals(LogFlowAlarm obj1, LogFlowAlarm obj2)
        {
            return !Equals(obj1, obj2);
        }

        #endregion
    }
}
