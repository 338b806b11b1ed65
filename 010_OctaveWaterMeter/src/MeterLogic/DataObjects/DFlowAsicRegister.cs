/*
 * Pairs a register Offset with its Value and converts to and from DFlowAsicRegisterDTO. It mirrors
 * DFlowAsicMemory without a Base field, and both ToDTO and From copy the two ushort fields
 * unchanged.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class DFlowAsicRegister
    {
        public DFlowAsicRegisterDTO ToDTO()
        {
            var dto = new DFlowAsicRegisterDTO
            {
                Offset = Offset,
                Value = Value
            };
            return dto;
        }

        public ushort Value { get; set; }

        public ushort Offset { get; set; }

        public static DFlowAsicRegister From(DFlowAsicRegisterDTO pDFlowAsicRegisterDTO)
        {
            return new DFlowAsicRegister
            {
                Offset = pDFlowAsicRegisterDTO.Offset,
                Value = pDFlowAsicRegisterDTO.Value
            };
        }
    }
}
