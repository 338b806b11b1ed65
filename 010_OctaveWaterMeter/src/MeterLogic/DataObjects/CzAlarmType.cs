/*
 * None is 0; the two alarm types are 1 and 2.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum CzAlarmType
    {
        None = 0,
        AcuumAlarm = 1,
        AutoSetAlarm = 2
    }
}
