/*
 * Six frequency choices coded 1 to 6, so the default 0 matches none.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum A3GDsFrequency
    {

        Fq905P4375 = 1,
        Fq909P05925 = 2,
        Fq912P681 = 3,
        Fq916P302 = 4,
        Fq919P9245 = 5,
        Fq923P54625 = 6
    }
}
