/*
 * Runs an ACAM calibration through the meter communication service and watches it with a one-shot
 * 40-second timer. StartCalibration sends the start operation; its response callback records
 * success in InCalibration, arms the timer and reports the status through the stored delegate.
 * ReceivedCalibrationEvent disarms the timer; if the timer fires first, the calibration is
 * reported as failed and a stop operation is sent. StopCalibration clears the flag and disarms the
 * timer when its response arrives.
 */
using System;
using System.Reflection;
using System.Threading;
using log4net;
using Octave.Communication.Service;
using Octave.Communication.Service.Operations.AcamCalibration;
using Octave.Communication.Service.Operations.Delegates;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.WaterMeter.AcamCalibration.Delegates;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.WaterMeter.AcamCalibration
{
    public class AcamCalibrationManager
    {
        #region Fields
        private readonly IMeterCommService m_meterCommService;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set by StartCalibration and read by its response callback and by the timeout;
        /// StopCalibration's delegate is never stored here.
        /// </summary>
        private AcamCalibrationFinishedDelegate m_acamCalibrationFinishedDelegate;
        /// <summary>
        /// Non-null only while the failure check is armed.
        /// </summary>
        private Timer m_calibrationFailedCheckTimer;
        /// <summary>
        /// Set from the start response's success, and cleared by the stop response and by the
        /// timeout.
        /// </summary>
        private bool m_inCalibration;
        #endregion

        #region C'tor
        public AcamCalibrationManager(IMeterCommService pMeterCommService)
        {
            m_meterCommService = pMeterCommService;
            m_inCalibration = false;
        }
        #endregion

        #region Properties

        public bool InCalibration
        {
            get { return m_inCalibration; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The delegate goes into the field before the call because the response callback and the
        /// timeout both read the field, not the parameter.
        /// </summary>
        public void StartCalibration(AcamAdvCnfg pAcamAdvCnfg, AcamCalibrationFinishedDelegate pAcamCalibrationFinishedDelegate)
        {

            if (pAcamCalibrationFinishedDelegate == null)
            {
                throw new ArgumentNullException("pAcamCalibrationFinishedDelegate");
            }
            
            m_acamCalibrationFinishedDelegate = pAcamCalibrationFinishedDelegate;

            m_meterCommService.ExecuteOperationAsync(
                new StartAcamCalibrationOperation(pAcamAdvCnfg.ToDTO()),
                (pOperation =>
            {
                m_inCalibration = pOperation.IsOperationSuccessful();
                StartCalibrationFailedCheckTimer();
                m_acamCalibrationFinishedDelegate(pOperation.OperationStatus);
            }));
        }

        public void StopCalibration(AcamCalibrationFinishedDelegate pAcamCalibrationFinishedDelegate)
        {
            m_meterCommService.ExecuteOperationAsync(
                new StopAcamCalibrationOperation(),
                (pOperation =>
            {
                m_inCalibration = false;
                StopCalibrationFailedCheckTimer();
                pAcamCalibrationFinishedDelegate(pOperation.OperationStatus);
            }));
        }

        public void ReceivedCalibrationEvent()
        {
            if (m_calibrationFailedCheckTimer != null)
            {
                StopCalibrationFailedCheckTimer();
            }
        }

        private void StartCalibrationFailedCheckTimer()
        {
            // Due in 40 seconds with a -1 ms (infinite) period, so the callback runs once, on a
            // thread-pool thread.
            m_calibrationFailedCheckTimer = new Timer(CalibrationFailedCheckTimerCallback, null, TimeSpan.FromSeconds(40), TimeSpan.FromMilliseconds(-1));
        }

        private void StopCalibrationFailedCheckTimer()
        {
            try
            {
                if (m_calibrationFailedCheckTimer != null)
                {
                    // Disarm, then dispose; any exception here is logged at Debug and swallowed.
                    m_calibrationFailedCheckTimer.Change(-1, -1);
                    m_calibrationFailedCheckTimer.Dispose();
                    m_calibrationFailedCheckTimer = null;
                }
            }
            catch (Exception ex)
            {
                Log.Debug(ex.Message, ex);
            }
        }

        private void CalibrationFailedCheckTimerCallback(object pState)
        {
            // Runs on a thread-pool thread and reports through the delegate given to
            // StartCalibration, after clearing InCalibration; the stop operation is then sent.
            StopCalibrationFailedCheckTimer();
            // StopCalibrationFailedCheckTimer has normally nulled the timer field by now, so a
            // calibration event arriving after this point does nothing.
            m_inCalibration = false;
            m_acamCalibrationFinishedDelegate(ResponseStatus.ACAM_Calibration_Failed);
            m_meterCommService.ExecuteOperationAsync(new StopAcamCalibrationOperation(), null);
        }

        #endregion
    }
}
