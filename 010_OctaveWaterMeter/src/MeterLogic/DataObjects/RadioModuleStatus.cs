/*
 * Radio module states coded 0x00 to 0x04, Storage first.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public enum RadioModuleStatus
    {
        Storage = 0x00,
        Production = 0x01,
        QA = 0x02,
        ActiveFix = 0x03,
        DriveBy = 0x04
    }
}
