/*
 * Converts the SECURITY_PASSWORDS array to a list of PasswordDTO and back, one element at a time
 * through PasswordDTO.From and ToStruct, keeping the order. A null SecLevelPassword makes ToStruct
 * fail, because LINQ Select throws on a null source.
 */
using System.Collections.Generic;
using System.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class SecurityPasswordsDTO
   {
      internal static SecurityPasswordsDTO From(SECURITY_PASSWORDS pDataStructure)
      {
         return new SecurityPasswordsDTO
         {
            SecLevelPassword = pDataStructure.SecLevelPassword.Select(PasswordDTO.From).ToList()
         };
      }

      public List<PasswordDTO> SecLevelPassword { get; set; }

      internal SECURITY_PASSWORDS ToStruct()
      {
         return new SECURITY_PASSWORDS
         {
            SecLevelPassword = SecLevelPassword.Select(p => p.ToStruct()).ToArray()
         };
      }
   }
}
