/*
 * Wraps the SECURITY_CONFIG table of uint values. From and ToStruct both assign the array
 * reference without cloning it, so the DTO and the struct share one array and a change to either
 * shows in both.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class SecurityConfigurationDTO
   {
       internal static SecurityConfigurationDTO From(SECURITY_CONFIG pDataStructure)
      {
         return new SecurityConfigurationDTO
         {
            SecurityTable = pDataStructure.SecurityTable
         };
      }

      public uint[] SecurityTable { get; set; }

       internal SECURITY_CONFIG ToStruct()
      {
         return new SECURITY_CONFIG
         {
            SecurityTable = SecurityTable
         };
      }
   }
}
