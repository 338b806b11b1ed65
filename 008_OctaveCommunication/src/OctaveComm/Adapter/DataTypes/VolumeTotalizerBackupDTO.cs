/*
 * Reads the saved accumulation values of ACC_PARAM_TO_SAV: positive, negative and net volume plus
 * a counter. NetVolume is copied rather than recomputed from the other two, and there is no
 * ToStruct.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class VolumeTotalizerBackupDTO
   {
      public double PosVolume { get; set; }

      public double NegVolume { get; set; }

      public double NetVolume { get; set; }

      public int Counter { get; set; }

      internal static VolumeTotalizerBackupDTO From(ACC_PARAM_TO_SAV pDataStruct)
      {
         return new VolumeTotalizerBackupDTO
         {
            PosVolume = pDataStruct.PosVolume,
            NegVolume = pDataStruct.NegVolume,
            NetVolume = pDataStruct.NetVolume,
            Counter = pDataStruct.Counter
         };
      }
   }
}
