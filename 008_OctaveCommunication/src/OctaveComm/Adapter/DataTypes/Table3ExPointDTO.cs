/*
 * Maps one TABLE3_EXTENDED_POINT, an index with Re, Kfactor and K_tb values, to properties and
 * back. K_tb is exposed as KtbFactor, the only renamed field. All values copy unchanged, and Idx
 * is not checked against TabSizeMax.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class Table3ExPointDTO
   {
      public double Kfactor { get; set; }

      public const decimal TabSizeMax = 23;
      public double Re { get; set; }

      public ushort Idx { get; set; }

      public double KtbFactor { get; set; }

      internal static Table3ExPointDTO From(TABLE3_EXTENDED_POINT pDataStruct)
      {
         return new Table3ExPointDTO
         {
            Idx = pDataStruct.Idx,
            Re = pDataStruct.Re,
            Kfactor = pDataStruct.Kfactor,
            KtbFactor = pDataStruct.K_tb
         };
      }

      internal TABLE3_EXTENDED_POINT ToStruct()
      {
         return new TABLE3_EXTENDED_POINT
         {
            Re = Re,
            Kfactor = Kfactor,
            Idx = Idx,
            K_tb = KtbFactor
         };
      }
   }
}
