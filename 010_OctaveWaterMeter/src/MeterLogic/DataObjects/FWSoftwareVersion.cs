/*
 * Copies a firmware software version DTO into a plain object: checksum, compilation date string,
 * last function number, and a device version built through DeviceVersion.From. The conversion runs
 * only from DTO to object; nothing converts back.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class FWSoftwareVersion
    {
        public static FWSoftwareVersion From(FWSoftwareVersionDTO pFWSoftwareVersionDTO)
        {
            return new FWSoftwareVersion
            {
                Checksum = pFWSoftwareVersionDTO.CheckSum,
                CompilationDate = pFWSoftwareVersionDTO.CompDate,
                LastFunction = pFWSoftwareVersionDTO.LastFunc,
                Device = DeviceVersion.From(pFWSoftwareVersionDTO.DeviceVersionDTO)
            };
        }

        public string CompilationDate { get; set; }

        public DeviceVersion Device { get; set; }

        public ushort LastFunction { get; set; }

        public uint Checksum { get; set; }

    }
}
