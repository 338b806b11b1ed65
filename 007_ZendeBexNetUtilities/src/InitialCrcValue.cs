/*
 * Lists starting values for a CRC register: zero, 0xffff, or another nonzero value.
 */
namespace ZendeBex.NetUtilities
{
    public enum InitialCrcValue
    {
        Zeros = 0x0000,
        NonZero1 = 0xffff,
        NonZero2 = 0x1d0f
    }
}
