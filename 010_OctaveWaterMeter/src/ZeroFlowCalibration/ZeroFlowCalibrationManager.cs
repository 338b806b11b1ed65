/*
 * Runs a zero-flow calibration on the meter. StartCalibration sends the start operation and, on
 * success, sets InCalibration and arms a one-shot 40-second timer. ReceivedCalibrationEvent, which
 * is fed calculation events, cancels that timer and finishes on an error or on the last event,
 * sending a stop operation. If no event arrives in time, the timer callback reports failure and
 * stops. All three paths share the delegate stored at start, which receives success, speed and
 * zero flow, with zeros on failure.
 */
using System;
using System.Threading;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service;
using Octave.Communication.Service.Operations.Delegates;
using Octave.Communication.Service.Operations.ZeroFlowCalibration;
using Octave.WaterMeter.ZeroFlowCalibration.Delegates;
using log4net;

namespace Octave.WaterMeter.ZeroFlowCalibration
{
    public class ZeroFlowCalibrationManager
    {
        /// <summary>
        /// Used only to record exceptions raised while disarming the timer.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IMeterCommService m_meterCommService;
        /// <summary>
        /// Null until StartCalibration runs, so StartCalibration must come before any event that
        /// finishes the calibration.
        /// </summary>
        private CalibrationFinishedDelegate m_calibrationFinishedDelegate;
        private Timer m_calibrationFailedCheckTimer;
        private bool m_inCalibration;

        public ZeroFlowCalibrationManager(IMeterCommService pMeterCommService)
        {
            m_meterCommService = pMeterCommService;
            m_inCalibration = false;
        }

        public bool InCalibration
        {
            get { return m_inCalibration; }
        }

        public void StartCalibration(int pCyclesNumber, float pTemperature, CalibrationFinishedDelegate pCalibrationFinishedDelegate)
        {
            if (pCalibrationFinishedDelegate == null)
            {
                throw new ArgumentNullException("pCalibrationFinishedDelegate");
            }
            // Stored before sending because the completion callback reads the field. A second
            // start replaces the delegate.
            m_calibrationFinishedDelegate = pCalibrationFinishedDelegate;
            m_meterCommService.ExecuteOperationAsync(new StartZeroFlowCalibrationOperation((ushort) pCyclesNumber, pTemperature),
                pOperation =>
                    {
                        // On a failed start, zeros are reported, InCalibration stays false and no
                        // timer is armed.
                        if (!pOperation.IsOperationSuccessful())
                        {
                            m_calibrationFinishedDelegate(false, 0, 0);
                            return;
                        }
                        m_inCalibration = true;
                        StartCalibrationFailedCheckTimer();
                    });
        }

        public void ReceivedCalibrationEvent(CalibrationCalculationEvent pCalibrationCalculationEvent)
        {
            // Any event, including intermediate ones, cancels the timeout, and it is not armed
            // again, so there is no timeout after the first event.
            if (m_calibrationFailedCheckTimer != null)
            {
                StopCalibrationFailedCheckTimer();
            }
            if (pCalibrationCalculationEvent.Error != ResponseStatus.Success)
            {
                m_inCalibration = false;
                m_calibrationFinishedDelegate(false, 0, 0);
                m_meterCommService.ExecuteOperationAsync(new StopZeroFlowCalibrationOperation(), null);
                return;
            }

            // A successful event that is not last only cancels the timer.
            if (pCalibrationCalculationEvent.Last)
            {
                m_inCalibration = false;
                // The speed and zero flow come from the last event.
                m_calibrationFinishedDelegate(true, pCalibrationCalculationEvent.CalculationParameters.Speed, pCalibrationCalculationEvent.CalculationParameters.ZeroFlow);
                m_meterCommService.ExecuteOperationAsync(new StopZeroFlowCalibrationOperation(), null);
            }
        }

        private void StartCalibrationFailedCheckTimer()
        {
            // Due after 40 seconds with a period of -1 ms, so it fires once.
            m_calibrationFailedCheckTimer = new Timer(CalibrationFailedCheckTimerCallback, null, TimeSpan.FromSeconds(40), TimeSpan.FromMilliseconds(-1));
        }

        private void StopCalibrationFailedCheckTimer()
        {
            try
            {
                if (m_calibrationFailedCheckTimer != null)
                {
                    // Disarmed before disposal. Exceptions here are logged at debug level and
                    // swallowed, so they never reach callers or the timer thread.
                    m_calibrationFailedCheckTimer.Change(-1, -1);
                    m_calibrationFailedCheckTimer.Dispose();
                    m_calibrationFailedCheckTimer = null;
                }
            }
            catch (Exception err)
            {
                Log.Debug(err.Message, err);
            }
        }

        /// <summary>
        /// Reports failure, clears InCalibration and sends the stop operation.
        /// </summary>
        private void CalibrationFailedCheckTimerCallback(object pState)
        {
            // Runs on a thread-pool thread, and it disposes its own timer before reporting.
            StopCalibrationFailedCheckTimer();
            m_inCalibration = false;
            m_calibrationFinishedDelegate(false, 0, 0);
            m_meterCommService.ExecuteOperationAsync(new StopZeroFlowCalibrationOperation(), null);
        }
    }
}
