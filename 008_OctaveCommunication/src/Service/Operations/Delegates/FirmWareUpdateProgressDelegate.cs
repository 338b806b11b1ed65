/*
 * Callback that receives firmware update progress as an integer value.
 */
namespace Octave.Communication.Service.Operations.Delegates
{
    public delegate void FirmWareUpdateProgressDelegate(int progress);
}
