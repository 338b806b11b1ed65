using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// log paramter contain the start/stop vs episode info.
    /// </summary>
    public class LogParam
    {
        /// <summary>
        /// Creates a log param object from an existing log param DTO object. 
        /// (object created in the Communication project by receiving a response from the MTR).
        /// </summary>
        /// <param name="pLogParamDTO"> The log param DTO object. </param>
        public static LogParam From(LogParamDTO pLogParamDTO)
        {
            return new LogParam(pLogParamDTO);
        }

        /// <summary>
        /// Constructor from a LogParamDTO object.
        /// </summary>
        /// <param name="pLogParamDTO"> The LogParamDTO object. </param>
        public LogParam(LogParamDTO pLogParamDTO)
        {
            // Update is the single place that maps the transfer object's fields to this object.
            Update(pLogParamDTO);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="pLogParam"> The log param object to copy. </param>
        public LogParam(LogParam pLogParam)
        {
            Mode = pLogParam.Mode;
            Duration = pLogParam.Duration;
        }

        #region Public Properties

        public LogMode Mode { get; set; }

        public ushort Duration { get; set; }
        #endregion

        #region Public functions
        /// <summary>
        /// Converts a <see cref="LogParam"/> object to a LogParamDTO object,
        /// which is the type the needed when sending a request to the MTR.
        /// </summary>
        /// <returns> A <see cref="LogParam"/> equivalent to the calling object values. </returns>
        public LogParamDTO ToDTO()
        {
            // The transfer object's Enable byte carries the LogMode value, which is narrowed to a
            // byte.
            return new LogParamDTO() { Enable = (byte)Mode, Duration = Duration };
        }

        /// <summary>
        /// Updates the <see cref="LogParam"/> object from a LogParamDTO object.
        /// </summary>
        /// <param name="pLogParamDTO"> A <see cref="LogParam"/> object with the new values. </param>
        public void Update(LogParamDTO pLogParamDTO)
        {
            // The byte is cast to LogMode without a check, so undefined modes from the device are
            // kept.
            Mode = (LogMode)pLogParamDTO.Enable;
            Duration = pLogParamDTO.Duration;
        }
        #endregion

        #region Static functions

        /// <summary>
        /// Compares between two <see cref="LogParam"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are equal or not. </returns>
        public static bool Equals(LogParam obj1, LogParam obj2)
        {
            // Both arguments must be non-null.
            return obj1.Mode == obj2.Mode && obj1.Duration == obj2.Duration;
        }

        /// <summary>
        /// Compares between two <see cref="LogParam"/> objects.
        /// </summary>
        /// <param name="obj1"> The first parameter to compare. </param>
        /// <param name="obj2"> The second parameter to compare. </param>
        /// <returns> If the objects are not equal or equal. </returns>
        public static bool NotEquals(LogParam obj1, LogParam obj2)
        {
            return !Equals(obj1, obj2);
        }

        #endregion
    }
}
