using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    /// <summary>
    /// Fault data saved by the meter: the fail reason and registers read from the stack, copied as
    /// raw values.
    /// </summary>
    public class DebugParamsDTO
    {
        public byte FailReason { get; set; }
        /// <summary>
        /// r0 from stack
        /// </summary>
        public uint Register0 { get; set; }
        /// <summary>
        /// r1 from stack
        /// </summary>
        public uint Register1 { get; set; }
        /// <summary>
        /// r2 from stack
        /// </summary>
        public uint Register2 { get; set; }
        /// <summary>
        /// r3 from stack
        /// </summary>
        public uint Register3 { get; set; }
        /// <summary>
        /// r12 from stack
        /// </summary>
        public uint Register12 { get; set; }
        /// <summary>
        /// Link register value
        /// </summary>
        public uint LinkRegister { get; set; }
        /// <summary>
        /// Program counter value
        /// </summary>
        public uint ProgramCounter { get; set; }
        /// <summary>
        /// Program status register value
        /// </summary>
        public uint ProgramStatusRegister { get; set; }
        /// <summary>
        /// Status register
        /// </summary>
        public uint StatusRegister { get; set; }

        internal static DebugParamsDTO From(DEBUG_PARAMS pDataStructure)
        {
            return new DebugParamsDTO()
            {
                FailReason = pDataStructure.FailReason,
                Register0 = pDataStructure.r0,
                Register1 = pDataStructure.r1,
                Register2 = pDataStructure.r2,
                Register3 = pDataStructure.r3,
                Register12 = pDataStructure.r12,
                LinkRegister = pDataStructure.lr,
                ProgramCounter = pDataStructure.pc,
                ProgramStatusRegister = pDataStructure.psr,
                StatusRegister = pDataStructure.StatusReg
            };
        }
    }
}
