/*
 * Maps SIMULATOR_PARAM to a class and back: a mode word plus simulated flow, net value, positive
 * volume and negative volume. Each value is copied as is. The net value is stored on its own and
 * is not derived from positive minus negative. Property names differ from the struct's snake_case
 * fields, so the explicit pairs in From and ToStruct are the only link between them.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   public class SimulationParametersDTO
   {
       internal static SimulationParametersDTO From(SIMULATOR_PARAM pDataStructure)
      {
         return new SimulationParametersDTO
         {
            Mode = pDataStructure.mode,
            SimulatedFlow = pDataStructure.simulated_flow,
            SimulatedNetoValue = pDataStructure.simulated_NetoValue,
            SimulatedPositiveVolume = pDataStructure.simulated_PositiveVolume,
            SimulatedNegativeVolume = pDataStructure.simulated_NegativeVolume
         };
      }

      public ushort Mode { get; set; }

      public double SimulatedFlow { get; set; }

      public double SimulatedNetoValue { get; set; }

      public double SimulatedPositiveVolume { get; set; }

      public double SimulatedNegativeVolume { get; set; }

       internal SIMULATOR_PARAM ToStruct()
      {
         return new SIMULATOR_PARAM
         {
            mode = Mode,
            simulated_NegativeVolume = SimulatedNegativeVolume,
            simulated_NetoValue = SimulatedNetoValue,
            simulated_PositiveVolume = SimulatedPositiveVolume,
            simulated_flow = SimulatedFlow
         };
      }
   }
}
