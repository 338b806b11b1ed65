/*
 * Event kinds numbered 0 through 8 without gaps; Inactivity is 5 here but 10001 in
 * CallBackEventType.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    #region EventObjectType enum
	/// <summary>
	/// EventObjectType.
	/// </summary>
	public enum EventObjectType
	{
		CalibrationCalculation = 0,
		ShortMSI = 1,
		Full1HzMSI = 2,
		CommTimeout = 3,
		EndLimitRec = 4,
		Inactivity = 5,
		AcamCalibration = 6,
		LCDUpdate =7,
        Full1HzExtendedMSI = 8
	};
	#endregion
}
