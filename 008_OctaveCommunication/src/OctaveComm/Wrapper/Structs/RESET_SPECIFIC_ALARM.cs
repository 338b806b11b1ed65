/*
 * Places a FLOW_LOG_ALARM_u directly before a SYS_LOG_ALARM_u, with no padding between them.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RESET_SPECIFIC_ALARM {
        public FLOW_LOG_ALARM_u uFlowLogAlarms;
        public SYS_LOG_ALARM_u uSysLogAlarms;
    }
}
