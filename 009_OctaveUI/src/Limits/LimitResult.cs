/*
 * Where a checked value falls relative to its allowed range.
 */
namespace Octave.UI.Limits
{
    public enum LimitResult
    {
        In,
        Below,
        Above
    }
}
