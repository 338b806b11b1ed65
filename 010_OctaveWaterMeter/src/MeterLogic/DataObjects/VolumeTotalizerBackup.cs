/*
 * Copies a backup of the volume totals from VolumeTotalizerBackupDTO into a plain object:
 * positive, negative and net volume plus a counter. NetVolume is taken as given from the DTO and
 * is not computed from the other two. Nothing converts back to a DTO.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class VolumeTotalizerBackup
    {
        public static VolumeTotalizerBackup From(VolumeTotalizerBackupDTO pVolumeTotalizerBackupDTO)
        {
            return new VolumeTotalizerBackup
            {
                PositiveVolume = pVolumeTotalizerBackupDTO.PosVolume,
                NegativeVolume = pVolumeTotalizerBackupDTO.NegVolume,
                NetVolume = pVolumeTotalizerBackupDTO.NetVolume,
                Counter = pVolumeTotalizerBackupDTO.Counter
            };
        }

        public int Counter { get; set; }
        public double NetVolume { get; set; }
        public double NegativeVolume { get; set; }
        public double PositiveVolume { get; set; }

    }
}
