/*
 * Reads a meter's flow alarm settings, alarm configuration and flow alarm duration through three
 * adapter calls in that order, and exposes each result as a property. Each response is checked as
 * soon as it returns, and the first one that fails ends the operation before the next request is
 * sent.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetAlarmThresholdOperation : OperationBase
    {
        public FlowAlarmDTO FlowAlarmDTO { get; private set; }
        public AlarmCfgDTO AlarmCfgDTO { get; private set; }
        public FlowAlarmDurationDTO FlowAlarmDurationDTO { get; private set; }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GetFlowAlarmsResponse getFlowAlarmsResponse = pOctaveCommAdapter.GetFlowAlarms();
            if (CheckForErrorAndUpdateStatus(getFlowAlarmsResponse)) return;
            GetAlarmConfigResponse getAlarmCfgResponse = pOctaveCommAdapter.GetAlarmConfig();
            if (CheckForErrorAndUpdateStatus(getAlarmCfgResponse)) return;
            GetFlowAlarmDurationResponse flowAlarmDurationResponse = pOctaveCommAdapter.GetFlowAlarmDuration();
            if (CheckForErrorAndUpdateStatus(flowAlarmDurationResponse)) return;
            // Properties are set only after all three reads pass, so a failed run leaves every one
            // of them at its earlier value.
            FlowAlarmDTO = getFlowAlarmsResponse.FlowAlarmDTO;
            AlarmCfgDTO = getAlarmCfgResponse.AlarmConfigDTO;
            FlowAlarmDurationDTO = flowAlarmDurationResponse.FlowAlarmDurationDTO;
        }
    }
}
