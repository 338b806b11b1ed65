/*
 * Values are the char literals 'B' and 'T', stored as their character codes.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum VolumeType
    {
        B = 'B',
        T = 'T'
    }
}
