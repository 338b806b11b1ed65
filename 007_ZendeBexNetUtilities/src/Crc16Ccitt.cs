/*
 * Computes a 16-bit CRC with polynomial 0x1021, shifting most significant bit first with no
 * reflection and no final XOR, using a 256-entry table built once per instance.
 */
using System;

namespace ZendeBex.NetUtilities
{
    public class Crc16Ccitt
    {
        const ushort poly = 4129;
        ushort[] table = new ushort[256];
        ushort initialValue;

        public Crc16Ccitt(InitialCrcValue initialValue)
        {
            this.initialValue = (ushort)initialValue;
            ushort temp, a;
            for (int i = 0; i < table.Length; ++i)
            {
                temp = 0;
                a = (ushort)(i << 8);
                for (int j = 0; j < 8; ++j)
                {
                    if (((temp ^ a) & 0x8000) != 0)
                        temp = (ushort)((temp << 1) ^ poly);
                    else
                        temp <<= 1;
                    a <<= 1;
                }
                table[i] = temp;
            }
        }

        public ushort ComputeChecksum(byte[] bytes)
        {
            ushort crc = initialValue;
            for (int i = 0; i < bytes.Length; ++i)
            {
                // The top byte of crc, XORed with the next input byte, selects the table entry;
                // empty input returns the initial value.
                crc = (ushort)((crc << 8) ^ table[((crc >> 8) ^ (0xff & bytes[i]))]);
            }
            return crc;
        }

        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            // Bytes come out in machine byte order, as BitConverter gives them.
            return BitConverter.GetBytes(ComputeChecksum(bytes));
        }
    }
}
