/*
 * Pairs the flow-log and system-log alarm selections of a RESET_SPECIFIC_ALARM struct, converting
 * each half through LogFlowAlarmDTO and LogSysAlarmDTO.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;


namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class ResetSpecificAlarmDTO
   {
      public LogFlowAlarmDTO FlowAlarm { get; set; }

      public LogSysAlarmDTO SysAlarms { get; set; }

      internal static ResetSpecificAlarmDTO From(RESET_SPECIFIC_ALARM pDataStructure)
      {
         return new ResetSpecificAlarmDTO
         {
            FlowAlarm = LogFlowAlarmDTO.From(pDataStructure.uFlowLogAlarms),
            SysAlarms =LogSysAlarmDTO.From(pDataStructure.uSysLogAlarms)
         };
      }

      /// <summary>
      /// FlowAlarm and SysAlarms must both be non-null; if either is missing, this throws
      /// NullReferenceException.
      /// </summary>
      internal RESET_SPECIFIC_ALARM ToStruct()
      {
         return new RESET_SPECIFIC_ALARM
         {
            uFlowLogAlarms = FlowAlarm.ToStruct(),
            uSysLogAlarms = SysAlarms.ToStruct()
         };
      }
   }
}
