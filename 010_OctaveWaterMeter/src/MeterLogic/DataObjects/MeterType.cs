/*
 * Meter kinds numbered 0 to 4; All takes 0.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum MeterType
    {
        All,
        Octave,
        Sonata,
        Allegro,
        Neptune
    }
}
