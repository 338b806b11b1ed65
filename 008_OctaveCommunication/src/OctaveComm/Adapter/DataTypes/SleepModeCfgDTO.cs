/*
 * Maps the three SLEEP_MODE_CFG bytes to properties and back. The names differ between the two
 * sides (ActStatus is ActiveStatus, MeasCycle is MeasureCycle), so renaming either side means
 * updating both From and ToStruct. Values pass unchanged with no range checks.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class SleepModeCfgDTO
   {
       internal static SleepModeCfgDTO From(SLEEP_MODE_CFG pDataStructure)
      {
         return new SleepModeCfgDTO
         {
            ActiveStatus = pDataStructure.ActStatus,
            DetectPeriod = pDataStructure.DetectPeriod,
            MeasureCycle = pDataStructure.MeasCycle
         };
      }

      public byte ActiveStatus { get; set; }

      public byte DetectPeriod { get; set; }

      public byte MeasureCycle { get; set; }

      internal SLEEP_MODE_CFG ToStruct()
      {
         return new SLEEP_MODE_CFG
         {
            ActStatus = ActiveStatus,
            DetectPeriod = DetectPeriod,
            MeasCycle = MeasureCycle
         };
      }
   }
}
