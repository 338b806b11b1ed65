/*
 * Reports whether a recording start succeeded as one bool.
 */
namespace Octave.WaterMeter.Recording.Delegates
{
    public delegate void RecordingStartDelegate(bool success);
}
