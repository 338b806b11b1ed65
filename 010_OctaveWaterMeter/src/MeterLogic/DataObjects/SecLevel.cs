/*
 * Security levels 0x00 to 0x03, from User to Supervisor.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum SecLevel
    {
        User = 0x00,
        Distributor = 0x01,
        Administrator = 0x02,
        Supervisor = 0x03
    }
}
