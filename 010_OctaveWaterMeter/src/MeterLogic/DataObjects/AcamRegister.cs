using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Defines the <see cref="AcamRegister" />
    /// </summary>
    public class AcamRegister
    {
        public AcamTestRegsDTO ToDTO()
        {
            // Widening byte to uint cannot lose data.
            return new AcamTestRegsDTO() {Address = (uint)this.Address, Data = this.Data};
        }

        /// <summary>
        /// Gets or sets the Data
        /// </summary>
        public uint Data { get; set; }

        /// <summary>
        /// Gets or sets the Address
        /// </summary>
        public byte Address { get; set; }

        /// <summary>
        /// The address is truncated to its low byte, so e.g. 0x1FF becomes 0xFF; round trips only
        /// preserve addresses below 256.
        /// </summary>
        public static AcamRegister From(AcamTestRegsDTO pAcamTestRegsDTO)
        {
            return new AcamRegister { Address = (byte) pAcamTestRegsDTO.Address, Data = pAcamTestRegsDTO.Data };
        }
    }
}
