/*
 * Reads the single security-level byte from a SECURITY_LEVEL struct; it converts in one direction
 * only and has no ToStruct.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class SecurityLevelDTO
   {
      public byte SecLevel { get; set; }

      internal static SecurityLevelDTO From(SECURITY_LEVEL pSecurityLevel)
      {
         return new SecurityLevelDTO
         {
            SecLevel = pSecurityLevel.SecurityLevel
         };
      }
   }
}
