/*
 * Maps one TABLE3_POINT, an index with Re and c values, to Idx, Re and C and back. Values copy
 * unchanged, and nothing here limits Idx to TabSizeMax.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class Table3PointDTO
   {
      public double C { get; set; }

      public const decimal TabSizeMax = 23;
      public double Re { get; set; }

      public ushort Idx { get; set; }

      internal static Table3PointDTO From(TABLE3_POINT pDataStruct)
      {
         return new Table3PointDTO
         {
            Idx = pDataStruct.Idx,
            Re = pDataStruct.Re,
            C = pDataStruct.c
         };
      }

      internal TABLE3_POINT ToStruct()
      {
         return new TABLE3_POINT
         {
            c = C,
            Re = Re,
            Idx = Idx
         };
      }
   }
}
