/*
 * Reads the SiliconRevision, FWVersion, PartNumber and SW_Number byte arrays from WMBUS_INFO. The
 * arrays are shared with the struct rather than copied, and no ToStruct exists.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class WmbusInfoDTO
   {
      public byte[] SiliconRevision { get; set; }

      public byte[] FWVersion { get; set; }

      public byte[] PartNumber { get; set; }

      public byte[] SWNumber { get; set; }

      internal static WmbusInfoDTO From(WMBUS_INFO pDataStructure)
      {
         return new WmbusInfoDTO
         {
            SiliconRevision = pDataStructure.SiliconRevision,
            FWVersion = pDataStructure.FWVersion,
            PartNumber = pDataStructure.PartNumber,
            SWNumber = pDataStructure.SW_Number
         };
      }
   }
}
