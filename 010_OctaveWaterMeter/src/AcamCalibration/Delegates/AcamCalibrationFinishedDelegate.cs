/*
 * Callback type carrying the ResponseStatus of an ACAM calibration start, stop or timeout.
 */
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.WaterMeter.AcamCalibration.Delegates
{
    public delegate void AcamCalibrationFinishedDelegate(ResponseStatus status);
}
