/*
 * Carries the single uint size field of TABLE3_EX_PARAM, copied unchanged in both From and
 * ToStruct with no check against any table bound.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class Table3ExParametersDTO
   {
      public uint Size { get; set; }

      internal static Table3ExParametersDTO From(TABLE3_EX_PARAM pDataStruct)
      {
         return new Table3ExParametersDTO
         {
            Size = pDataStruct.size
         };
      }

      internal TABLE3_EX_PARAM ToStruct()
      {
         return new TABLE3_EX_PARAM
         {
            size = Size
         };
      }
   }
}
