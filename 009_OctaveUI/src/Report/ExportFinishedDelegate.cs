/*
 * Callback signature for a finished export; pHasErrors tells whether any error occurred.
 */
namespace Octave.UI.Report
{
    public delegate void ExportFinishedDelegate(bool pHasErrors);
}
