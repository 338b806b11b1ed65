namespace Octave.Communication.Service.Operations.MeterLogs
{
    /// <summary>
    /// The extended status of the reply
    /// </summary>
    public enum OperationExtendedStatus
    {
        /// <summary>
        /// The reply was received successfully
        /// </summary>
        Success = 1,
        /// <summary>
        /// The reply was received, but some data is missing
        /// </summary>
        PartialSuccess = 2,
        /// <summary>
        /// Failed to get the reply from the meter
        /// </summary>
        LoRaFailure = 3,
        /// <summary>
        /// The reply was received, but some parts of it failed
        /// </summary>
        SuccessWithNote = 4,
        /// <summary>
        /// The meter does not support the requested functionality
        /// </summary>
        Failure_SpecialFunctionalityNotSupported = 5,
        /// <summary>
        /// General failure
        /// </summary>
        Failure = 9999
    }
}
