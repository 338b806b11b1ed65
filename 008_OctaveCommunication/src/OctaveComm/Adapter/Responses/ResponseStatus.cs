namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    #region Response status enumerator
    /// <summary>
    /// OctaveClientAdapter functions response status.
    /// </summary>
    public enum ResponseStatus 
	{
		/// <summary> Success status. </summary>
		Success = 0,
		/// <summary> Failure status. </summary>
		Failure = 9999,
		/// <summary> Illegal input point status. </summary>
		IlegalInputPtr = 101,
        /// <summary>
        /// The status codes are grouped by hundreds: 1xx for input and command errors, 2xx for
        /// initialization state, 3xx for port and security, 4xx for recording, 5xx for ACAM
        /// calibration, and 8xx/9xx for restore, module and simulation.
        /// </summary>
        IlegalInputValue = 102, 
        /// <summary> Unknown command id </summary>
        UnknownCommandId = 103,
        /// <summary> Parse response error. </summary>
		ParseResponseError = 104,
        /// <summary>
        /// The 1xx codes are explicit values, so entries are not renumbered by position.
        /// </summary>
        InInActivityAction = 105,
	    SetVerifyValues = 106,
	    CommandFail = 107,
	    AlreadyInit = 201,
		NotInit = 202,
		NotMSIMode = 203,
		/// <summary> Set by the UI when the meter's firmware or the user's security level is not accepted. </summary>
		VERSION_NOT_SUPPORTED = 204,
		InitPortFail = 301,
		StartMonitorPort = 302,
        ClosePortFail = 303,
		TimeOutResponse = 304,
		SendFail = 305,
		SetupPortFail = 306,
        PurgePortFail = 307,
	    BreakFail = 308,

        WrongPassword = 309,
        SecurityLock = 310,

	    /// <summary>
	    /// The 4xx codes belong to the recording and event-format path.
	    /// </summary>
	    AlreadyRecording = 401,
	    CreateFolderFail = 402,
        UnknownEventFormat = 403,
        ACAM_Calibration_Failed = 501,
		RestoreDefaultFail = 801,

		ModuleCommunicationTimeout = 802,
		SimInitFail = 901,
		SimCommandServer = 902
	} ;
	#endregion
}
