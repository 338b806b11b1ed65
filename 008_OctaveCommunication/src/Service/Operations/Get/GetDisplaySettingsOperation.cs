/*
 * Reads the display-related settings with six adapter requests in a fixed order: display
 * properties, flow limits, display factor, flow alarms, event type and flow display filter. Each
 * request runs only if the ones before it passed the error check, and the first failure returns at
 * once. The public properties are set only after all six succeed, so a failed run leaves every one
 * of them as it was instead of mixing fresh and stale values.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetDisplaySettingsOperation : OperationBase
    {
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            var response = pOctaveCommAdapter.GetDisplayProperties();
            if(CheckForErrorAndUpdateStatus(response))
            {
                return;
            }
            var flowLimitResponse = pOctaveCommAdapter.GetFlowLimits();
            if (CheckForErrorAndUpdateStatus(flowLimitResponse))
            {
                return;
            }
            var displayFactorResponse = pOctaveCommAdapter.GetDisplayFactor();
            if (CheckForErrorAndUpdateStatus(displayFactorResponse))
            {
                return;
            }
            var flowAlarmResponse = pOctaveCommAdapter.GetFlowAlarms();
            if (CheckForErrorAndUpdateStatus(flowAlarmResponse))
            {
                return;
            }
            var eventTypeResponse = pOctaveCommAdapter.GetEventType();
            if (CheckForErrorAndUpdateStatus(eventTypeResponse))
            {
                return;
            }

            var flowFilterResponse = pOctaveCommAdapter.GetFlowDisplayFilter();
            if (CheckForErrorAndUpdateStatus(flowFilterResponse))
            {
                return;
            }

           
            // DisplaySettingsDTO takes the response's DisplayPropertiesDTO and MeterEventTypeDTO
            // takes EventTypeDTO, so the property names here differ from the response fields they
            // come from.
            DisplaySettingsDTO = response.DisplayPropertiesDTO;
            FlowAlarmDTO = flowAlarmResponse.FlowAlarmDTO;
            FlowLimitDTO = flowLimitResponse.FlowLimitDTO;
            MeterEventTypeDTO = eventTypeResponse.EventTypeDTO;
            DisplayFactorDTO = displayFactorResponse.DisplayFactorDTO;
            FlowDisplayFilterDTO = flowFilterResponse.FlowDisplayFilterDTO;
        }

        /// <summary>
        /// Stays at its default until a run in which all six requests pass.
        /// </summary>
        public DisplayPropertiesDTO DisplaySettingsDTO { get; private set; }

        public FlowLimitDTO FlowLimitDTO { get; private set; }

        public FlowAlarmDTO FlowAlarmDTO { get; private set; }
        public MeterEventTypeDTO MeterEventTypeDTO { get; private set; }

        public DisplayFactorDTO DisplayFactorDTO { get; private set; }

        public FlowDisplayFilterDTO FlowDisplayFilterDTO { get; private set; }
    }
}
