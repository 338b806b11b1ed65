using Octave.Communication.Service;
using Octave.WaterMeter.FirmWare.Deledgates;
using System;

namespace Octave.WaterMeter.FirmWare
{
    using Octave.Communication.Service.Operations;
    using Octave.Communication.Service.Operations.Delegates;
    using Octave.Communication.Service.Operations.FirmWare;

    /// <summary>
    /// Handles the firmware update of the meter.
    /// </summary>
    public class FirmWareUpdateManager
    {
        private readonly IMeterCommService m_meterCommService;

        /// <summary>
        /// Creates the firmware update manager.
        /// </summary>
        /// <param name="pMeterCommService">The meter communication service to communicate with the device.</param>
        public FirmWareUpdateManager(IMeterCommService pMeterCommService)
        {
            m_meterCommService = pMeterCommService;
        }


        /// <summary>
        /// The path of the SW file.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Updates the firm ware.
        /// </summary>
        /// <param name="pFirmWareUpdateDelegate">The p firm ware update delegate.</param>
        /// <param name="pFirmWareUpdateFinishedDelegate">The p firm ware update finished delegate.</param>
        /// <exception cref="ArgumentNullException">
        /// pFirmWareUpdateDelegate
        /// or
        /// pFirmWareUpdateFinishedDelegate
        /// </exception>
        public void UpdateFirmWare(
            FirmWareUpdateDelegate pFirmWareUpdateDelegate,
            FirmWareUpdateFinishedDelegate pFirmWareUpdateFinishedDelegate)
        {
            // Both callbacks are checked before the operation is built, so a null one fails at
            // once and nothing starts on the meter.
            if (pFirmWareUpdateDelegate == null) throw new ArgumentNullException("pFirmWareUpdateDelegate");
            if (pFirmWareUpdateFinishedDelegate == null) throw new ArgumentNullException("pFirmWareUpdateFinishedDelegate");

            // Path is read once here, so it must be set before this call. Setting it afterwards
            // does not change the update that is already running.
            var operation = new UpdateFirmWareOperation(
                Path,
                (int progress) =>
                {
                    // Progress goes to the caller as text, for example 42 becomes "42 %".
                    pFirmWareUpdateDelegate.Invoke(progress + " %");
                }
            );


            // The call returns as soon as the operation is queued. The final result reaches the
            // caller only through the finished callback, passed as the operation's success flag.
            m_meterCommService.ExecuteOperationAsync(operation,
                (OperationBase pOperation) =>
                {
                    if (pOperation.IsOperationSuccessful())
                    {
                        pFirmWareUpdateFinishedDelegate.Invoke(pOperation.IsOperationSuccessful());
                    }
                    else
                        pFirmWareUpdateFinishedDelegate.Invoke(pOperation.IsOperationSuccessful());
                });
        }
    }
}
