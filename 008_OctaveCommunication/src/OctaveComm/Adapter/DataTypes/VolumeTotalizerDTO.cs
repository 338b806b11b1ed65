/*
 * Reads the positive and negative volume totals from VOLUME_TOTALIZER in one direction only; no
 * net value is derived and nothing converts back.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class VolumeTotalizerDTO
   {
      public double DPositiveVolume { get; set; }

      public double DNegativeVolume { get; set; }

      internal static VolumeTotalizerDTO From(VOLUME_TOTALIZER pDataStructure)
      {
         return new VolumeTotalizerDTO
         {
            DPositiveVolume = pDataStructure.dPositiveVolume,
            DNegativeVolume = pDataStructure.dNegativeVolume
         };
      }
   }
}
