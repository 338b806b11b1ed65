/*
 * Delegate type reporting the end of a firmware update as one bool.
 */
namespace Octave.WaterMeter.FirmWare.Deledgates
{
    public delegate void FirmWareUpdateFinishedDelegate(bool pSuccess);
}
