/*
 * Four log kinds, numbered 0 to 3 in declaration order.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    #region LogsType enum

    public enum LogsType
    {
        FirstLog = 0,

        SecondLog,

        FlowEvent,

        SystemEvent
    };
    #endregion
}
