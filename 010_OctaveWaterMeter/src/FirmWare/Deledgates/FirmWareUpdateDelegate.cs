/*
 * Delegate type for firmware update reports that pass one string argument.
 */
namespace Octave.WaterMeter.FirmWare.Deledgates
{
    public delegate void FirmWareUpdateDelegate(string pSuccess);
}
