/*
 * Copies the two 16-bit tick counters of SYS_TICKS, sys_tick and mes_tick, into SysTick and
 * MesTick and back. As ushort values they range from 0 to 65535 and are passed without scaling.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class SystemTicksDTO
   {
       internal static SystemTicksDTO From(SYS_TICKS pDataStructure)
      {
         return new SystemTicksDTO
         {
            SysTick = pDataStructure.sys_tick,
            MesTick = pDataStructure.mes_tick
         };
      }

      public ushort SysTick { get; set; }

      public ushort MesTick { get; set; }

       internal SYS_TICKS ToStruct()
      {
         return new SYS_TICKS
         {
            sys_tick = SysTick,
            mes_tick = MesTick
         };
      }
   }
}
