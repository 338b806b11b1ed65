/*
 * Log event kinds numbered in one run from 0, with Unknown set apart at 9999.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    #region LogsEventType enum

    /// <summary>
    /// LogsEventType enum.
    /// </summary>
    public enum LogsEventType
    {
        Leakage = 0,

        PipeBurst = 1,

        ReverseFlow = 2,

        Dry = 3,

        /// <summary>
        /// Values from here on are implicit, each one more than the previous: CriticalChange is 4
        /// and SystemReset is 23, so inserting a member renumbers every later one.
        /// </summary>
        CriticalChange,

        UnitsChange,

        WatchDog,

        Alarm,

        Tamper,

        LowBattery,

        ServiceRequest,

        FlowAlarmCutoff,

        RFConfiguration,

        PressureLeakage,

        PressureBurst,

        PressureCommError,

        HighPressure,

        LowPressure,

        DeviceError,

        Freeze,

        CC_Counter,

        MeasurementFailPercentage,

        BrownDetectionEvent,

        SystemReset,

        Unknown = 9999
    };
    #endregion
}
