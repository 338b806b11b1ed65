/*
 * Carries the single uint size field of TABLE3_PARAM in both directions unchanged;
 * Table3ExParametersDTO does the same for the extended table.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class Table3ParametersDTO
   {
      public uint Size { get; set; }

      internal static Table3ParametersDTO From(TABLE3_PARAM pDataStruct)
      {
         return new Table3ParametersDTO
         {
            Size = pDataStruct.size,
         };
      }

      internal TABLE3_PARAM ToStruct()
      {
         return new TABLE3_PARAM
         {
            size = Size
         };
      }
   }
}
