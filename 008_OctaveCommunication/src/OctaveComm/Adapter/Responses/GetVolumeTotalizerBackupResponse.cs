/*
 * Holds the VolumeTotalizerBackupDTO returned by the meter and reports the
 * GetVolumeTotalizerBackup command type for this response.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetVolumeTotalizerBackupResponse : MeterResponseBase
    {
        public override MeterCommandType ResponseType => MeterCommandType.GetVolumeTotalizerBackup;
        public VolumeTotalizerBackupDTO VolumeTotalizerBackupDTO { get; set; }
    }
}
