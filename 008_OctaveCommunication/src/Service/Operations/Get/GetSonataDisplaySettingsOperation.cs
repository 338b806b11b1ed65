/*
 * Gathers display-related settings from five adapter reads: display properties, flow limits, flow
 * alarms, event type and LCD type. Each read is checked right after it returns, and the first
 * failure ends the method, so later reads are never sent. Results are assigned to the properties
 * only once all five have passed, so a run never mixes new values with old ones.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetSonataDisplaySettingsOperation : OperationBase
    {
        public DisplayPropertiesDTO DisplaySettingsDTO { get; private set; }
        public FlowLimitDTO FlowLimitDTO { get; private set; }
        public FlowAlarmDTO FlowAlarmDTO { get; private set; }
        public MeterEventTypeDTO MeterEventTypeDTO { get; private set; }
        public LCDTypeDTO LCDTypeDTO { get; private set; }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GetDisplayPropertiesResponse getDisplayPropertiesResponse = pOctaveCommAdapter.GetDisplayProperties();
            // A failed display read returns before flow limits, alarms, event type or LCD type are
            // requested.
            if (CheckForErrorAndUpdateStatus(getDisplayPropertiesResponse)) return;
            GetFlowLimitsResponse getFlowLimitsResponse = pOctaveCommAdapter.GetFlowLimits();
            if (CheckForErrorAndUpdateStatus(getFlowLimitsResponse)) return;
            GetFlowAlarmsResponse getFlowAlarmsResponse = pOctaveCommAdapter.GetFlowAlarms();
            if (CheckForErrorAndUpdateStatus(getFlowAlarmsResponse)) return;
            GetEventTypeResponse getEventTypeResponse = pOctaveCommAdapter.GetEventType();
            if (CheckForErrorAndUpdateStatus(getEventTypeResponse)) return;
            GetSonataLCDTypeResponse getLCDTypeResponse = pOctaveCommAdapter.GetSonataLCDType();
            if (CheckForErrorAndUpdateStatus(getLCDTypeResponse)) return;

            DisplaySettingsDTO = getDisplayPropertiesResponse.DisplayPropertiesDTO;
            FlowAlarmDTO = getFlowAlarmsResponse.FlowAlarmDTO;
            FlowLimitDTO = getFlowLimitsResponse.FlowLimitDTO;
            MeterEventTypeDTO = getEventTypeResponse.EventTypeDTO;
            LCDTypeDTO = getLCDTypeResponse.LCDTypeDTO;
        }
    }
}
