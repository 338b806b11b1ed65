/*
 * Turns the raw byte fields of a WmbusInfoDTO into display strings once, at construction. The
 * software number becomes a dotted version, and the other three fields are decoded as
 * NUL-terminated UTF-8 text.
 */
using System;
using System.Text;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class WmbusInfo
    {
        private const int WMBUS_SW_NUMBER_LENGTH = 3;

        public static WmbusInfo From(WmbusInfoDTO pWmbusInfoDTO)
        {
            return new WmbusInfo(pWmbusInfoDTO);
        }

        public WmbusInfo(WmbusInfoDTO pWmbusInfoDTO)
        {
            Update(pWmbusInfoDTO);
        }

        public string SiliconRevision { get; set; }
        public string FWVersion { get; set; }
        public string PartNumber { get; set; }
        public string SWNumber { get; set; }

        private void Update(WmbusInfoDTO pWmbusInfoDTO)
        {
            SWNumber = SwVersionToDisplay(pWmbusInfoDTO.SWNumber);
            SiliconRevision = ByteArrayToString(pWmbusInfoDTO.SiliconRevision);
            FWVersion = ByteArrayToString(pWmbusInfoDTO.FWVersion);
            PartNumber = ByteArrayToString(pWmbusInfoDTO.PartNumber);
        }

        private static string SwVersionToDisplay(Byte[] ver)
        {
            string lVersion = "";
            // Only an array of exactly three bytes is shown, as decimal parts, for example {1, 4,
            // 12} giving "1.4.12"; anything else yields an empty string.
            if (ver != null && ver.Length == WMBUS_SW_NUMBER_LENGTH)
            {
                lVersion = ver[0].ToString() + "." + ver[1].ToString() + "." + ver[2].ToString();
            }

            return lVersion;
        }

        private static string ByteArrayToString(byte[]	bVal)
        {
            // The array must be non-null; text stops at the first NUL, so bytes "AB\0\0" give "AB"
            // and a leading NUL gives an empty string.
            string val = Encoding.UTF8.GetString(bVal, 0, bVal.Length);
            int index = val.IndexOf('\0');
            if (index > 0)
                val = val.Substring(0, index);
            else if (index == 0)
                val = "";

            return val;
        }
    }
}
