/*
 * Carries an ASIC memory entry made of Base, Offset and Value between the meter logic and its DTO
 * form. ToDTO and From copy the same three ushort fields in opposite directions, so a round trip
 * gives back equal values.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class DFlowAsicMemory
    {
        public DFlowAsicMemoryDTO ToDTO()
        {
            var dto = new DFlowAsicMemoryDTO
            {
                Base = Base, 
                Offset = Offset,
                Value = Value
            };
            return dto;
        }

        public ushort Value { get; set; }

        public ushort Offset { get; set; }

        public ushort Base { get; set; }

        public static DFlowAsicMemory From(DFlowAsicMemoryDTO pDFlowAsicMemoryDTO)
        {
            return new DFlowAsicMemory
            {
                Base = pDFlowAsicMemoryDTO.Base, 
                Offset = pDFlowAsicMemoryDTO.Offset,
                Value = pDFlowAsicMemoryDTO.Value
            };
        }
    }
}
