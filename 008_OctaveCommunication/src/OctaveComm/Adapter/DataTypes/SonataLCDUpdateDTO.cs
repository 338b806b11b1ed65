/*
 * Builds a default Sonata LCD update payload. From reads no device data: it sets LCDType to 0 and
 * takes the common part from LCDUpdateCommonDTO.From.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class SonataLCDUpdateDTO
   {
      public static SonataLCDUpdateDTO From()
      {
         return new SonataLCDUpdateDTO
         {
            LCDType = 0,
            Common = LCDUpdateCommonDTO.From()
         };
      }

      public LCDUpdateCommonDTO Common { get; set; }

      public byte LCDType { get; set; }
   }
}
