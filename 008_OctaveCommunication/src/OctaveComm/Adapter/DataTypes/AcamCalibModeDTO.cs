/*
 * Wraps the single mode byte of ACAM_CALIB_MODE. From turns it into a class and ToStruct turns it
 * back into the struct, and the byte passes through without checks.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AcamCalibModeDTO
    {
        public byte Mode { get; set; }

        internal static AcamCalibModeDTO From(ACAM_CALIB_MODE pDataStruct)
        {
            return new AcamCalibModeDTO
            {
                Mode = pDataStruct.mode
            };
        }
        internal ACAM_CALIB_MODE ToStruct()
        {
            return new ACAM_CALIB_MODE
            {
                mode = this.Mode
            };
        }
    }
}
