/*
 * Two-state enum, Started or Stopped, with implicit values 0 and 1.
 */
namespace Octave.WaterMeter.Configuration
{
    public enum MeterState
    {
        Started,
        Stopped
    }
}
