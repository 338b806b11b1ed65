namespace Octave.Communication.Service.Operations.MeterLogs
{
    /// <summary>
    /// Meter is pinned to 0, so it is the default value of an unset LogTime; Local follows as 1.
    /// </summary>
    public enum LogTime
    {
        /// <summary>
        /// The read and external time were read from the meter clock
        /// </summary>
        Meter = 0,

        /// <summary>
        /// The read was read from the meter clock and the external time is from the system time on the local machine
        /// </summary>
        Local         
    }
}
