/*
 * Hex-digit lengths of fixed-size values: each byte takes two hex characters, so four bytes span
 * eight.
 */
namespace ZendeBex.CommonTools
{
    public static class HexSizeToByteSize
    {
        public const int ONE_BYTE_HEX_SIZE = 2;

        public const int TWO_BYTE_HEX_SIZE = 4;

        public const int FOUR_BYTE_HEX_SIZE = 8;

        public const int EIGHT_BYTE_HEX_SIZE = 16;

        /// <summary>
        /// The same widths again, named by type.
        /// </summary>
        public const int BYTE_SIZE_HEX = 2;

        public const int SHORT_SIZE_HEX = 4;

        public const int INT_SIZE_HEX = 8;

        public const int ULONG_SIZE_HEX = 16;
    }
}
