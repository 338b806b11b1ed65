/*
 * Converts the low 15 bits of an alarm status word to a '0'/'1' string, bit 14 first, and back;
 * for example, 0x4001 maps to "100000000000001". Bit 15 is dropped, and parsing needs at least 15
 * characters.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class ModbusMbusAlarmStatus
    {
        public static string AlarmStatusFromData(ushort val)
        {
            string ans = "";
            for (int i = 14; i >= 0; i--)
            {
                if (((val >> i) & 0x01) == 0)
                    ans += "0";
                else
                    ans += "1";
            }

            return ans;
        }

        public static ushort AlarmStatusToData(string status)
        {
            ushort ans = 0;
            for (int i = 0; i < 15; i++)
            {
                if (status[i] == '1')
                {
                    ans |= (ushort)(1 << (14 - i));
                }
            }

            return ans;
        }
    }
}
