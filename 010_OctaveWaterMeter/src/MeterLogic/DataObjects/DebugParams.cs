/*
 * Copies a DebugParamsDTO field by field into a fail reason byte and a set of uint register
 * values. The registers are 0–3 and 12, the link register, program counter, program status
 * register and status register. Only this one-way From exists, with no ToDTO or comparison.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="DebugParams" />
    /// </summary>
    public class DebugParams
    {
        public static DebugParams From(DebugParamsDTO pDebugParamsDTO)
        {
            return new DebugParams()
            {
                FailReason = pDebugParamsDTO.FailReason,
                Register0 = pDebugParamsDTO.Register0,
                Register1 = pDebugParamsDTO.Register1,
                Register2 = pDebugParamsDTO.Register2,
                Register3 = pDebugParamsDTO.Register3,
                Register12 = pDebugParamsDTO.Register12,
                LinkRegister = pDebugParamsDTO.LinkRegister,
                ProgramCounter = pDebugParamsDTO.ProgramCounter,
                ProgramStatusRegister = pDebugParamsDTO.ProgramStatusRegister,
                StatusRegister = pDebugParamsDTO.StatusRegister,
            };
        }

        /// <summary>
        /// Kept as the raw byte from the DTO rather than an enum, so no named reason is attached.
        /// </summary>
        public byte FailReason { get; set; }
        public uint Register0 { get; set; }
        public uint Register1 { get; set; }
        public uint Register2 { get; set; }
        public uint Register3 { get; set; }
        public uint Register12 { get; set; }

        public uint LinkRegister { get; set; }
        public uint ProgramCounter { get; set; }
        public uint ProgramStatusRegister { get; set; }
        public uint StatusRegister { get; set; }
    }
}
