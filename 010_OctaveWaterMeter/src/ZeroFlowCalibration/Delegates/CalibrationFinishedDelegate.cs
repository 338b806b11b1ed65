/*
 * Zero-flow calibration result: a success flag plus two float values, pDSOS and pDZC.
 */
namespace Octave.WaterMeter.ZeroFlowCalibration.Delegates
{
    public delegate void CalibrationFinishedDelegate(bool pSuccess, float pDSOS, float pDZC);
}
