/*
 * User levels take single-bit values 1, 2 and 4; zero is undefined.
 */
namespace Octave.WaterMeter.Security
{
    public enum UserLevel
    {
        Administrator = 1,
        Distributor = 2,
        SuperUser = 4
    }
}
