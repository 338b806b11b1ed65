/*
 * Wraps a device version DTO as three integers and prints them as Major.Minor.Build, so Major 1,
 * Minor 4 and Build 12 give "1.4.12".
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class AsicVersion
    {
        public static AsicVersion From(DeviceVersionDTO pDeviceVersionDTO)
        {
            return new AsicVersion() { Build = pDeviceVersionDTO.Build, Major = pDeviceVersionDTO.Major, Minor = pDeviceVersionDTO.Minor };
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}", Major, Minor, Build);
        }

        public int Minor { get; set; }
        public int Major { get; set; }
        public int Build { get; set; }
    }
}
