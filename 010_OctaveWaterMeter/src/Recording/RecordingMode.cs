/*
 * Manual or Auto, with implicit values 0 and 1.
 */
namespace Octave.WaterMeter.Recording
{
    public enum RecordingMode
    {
        Manual,
        Auto
    }
}
