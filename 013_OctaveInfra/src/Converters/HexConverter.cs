using System;

namespace Octave.Infra.Converters
{
    /// <summary>
    /// Hex text, with or without a leading "0x", to register values; back as "0x" text for 16-bit values and as
    /// plain digits for 32-bit ones (the ACAM register fields, whose check takes hex digits only).
    /// </summary>
    public static class HexConverter
    {
        public static ushort ConvertStringToUShort(string pValue)
        {
            return Convert.ToUInt16(pValue, 16);
        }

        public static uint ConvertStringToUInt(string pValue)
        {
            return Convert.ToUInt32(pValue, 16);
        }

        public static string ConvertUShortToString(ushort pValue, bool uppercase = true)
        {
            return "0x" + pValue.ToString(uppercase ? "X" : "x");
        }

        public static string ConvertUIntToString(uint pValue, bool uppercase = true)
        {
            return pValue.ToString(uppercase ? "X" : "x");
        }
    }
}
