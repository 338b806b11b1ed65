/*
 * Defines the two log format choices as an enum.
 */
namespace Octave.Communication.Service.Operations.MeterLogs
{
	public enum LogFormat
	{
		/// <summary>
		/// Implicitly numbered by order: European is 0, American is 1.
		/// </summary>
		European, 
		American
	}
}
