
/*
 * Carries backup data as a raw byte array under the BackupParameters command type.
 */
namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetBackupParametersResponse : MeterResponseBase
    {
        public byte[] BackupData { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.BackupParameters;
    }
}
