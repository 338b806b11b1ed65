/*
 * Carries the single Mode byte of TEMP_MODE_CNFG in both directions. The byte passes through
 * unchanged, so any value from 0 to 255 is accepted here.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class TemperatureConfigDTO
   {

      public byte Mode { get; set; }

       internal static TemperatureConfigDTO From(TEMP_MODE_CNFG pDataStruct)
      {
         return new TemperatureConfigDTO
         {
            Mode = pDataStruct.Mode
         };
      }

       internal TEMP_MODE_CNFG ToStruct()
      {
         return new TEMP_MODE_CNFG
         {
            Mode = Mode,
         };
      }
   }
}
