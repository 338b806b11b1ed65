namespace Octave.WaterMeter.MeterLogic.Converters
{
    /// <summary>
    /// Packed BCD holds one decimal digit per nibble.
    /// </summary>
    public class BCDConverter
    {
        /// <summary>
        /// Convert from BCD (Binary Coded Decimal) number to unsigned byte
        /// </summary>
        /// <param name="bVal"></param>
        /// <returns></returns>
        public static byte FromBCD(byte bVal)
        {
            // Expects both nibbles to be 0-9: 0x59 gives 59, while 0xFF gives 165 with no error.
            int tens = (bVal >> 4);
            int units = (bVal & 0x0F);
            return (byte)((tens * 10) + units);
        }

        /// <summary>
        /// Convert from unsigned byte to BCD (Binary Coded Decimal) number
        /// </summary>
        /// <param name="bVal"></param>
        /// <returns></returns>
        public static byte ToBCD(byte bVal)
        {
            // Valid only for 0-99: 45 gives 0x45, while 123 gives tens 12, which shifts past the
            // byte and yields 0xC3.
            byte tens = (byte)(bVal / 10);
            byte units = (byte)(bVal - (tens * 10));
            return (byte)((tens << 4) | units);
        }
    }
}
