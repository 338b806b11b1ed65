/*
 * Starts zero-flow auto-calibration on the meter in three steps: set event type 2, enable events
 * mode, then start calibration with the given cycle count and temperature. Each step runs only if
 * the previous one succeeded. The last response reached sets OperationStatus, which
 * IsOperationSuccessful reports.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.ZeroFlowCalibration
{
    public class StartZeroFlowCalibrationOperation : OperationBase
    {
        private readonly ushort m_cycles;
        private readonly float m_temperature;

        public StartZeroFlowCalibrationOperation(ushort pCycles, float pTemperature)
        {
            m_cycles = pCycles;
            m_temperature = pTemperature;
        }

        override internal void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            // Set Event Type for calibration
            GeneralResponse TSetEventTypeResponse = pOctaveCommAdapter.SetEventType(
                new MeterEventTypeDTO { EventType = 2 });
            if (CheckForErrorAndUpdateStatus(TSetEventTypeResponse))
                return;

            // Enable the Event Type on Meter
            GeneralResponse TSetEventsModeResponse = pOctaveCommAdapter.SetEventsMode(true);
            if (CheckForErrorAndUpdateStatus(TSetEventsModeResponse))
                return;

            // Start calibration
            GeneralResponse TStartCalibrationResponse = pOctaveCommAdapter.StartZeroFlowAutoCalibration(m_cycles, m_temperature);
            // Being the last step, it needs no early return, but the call still records status and
            // type for IsOperationSuccessful.
            CheckForErrorAndUpdateStatus(TStartCalibrationResponse);
        }
    }
}
