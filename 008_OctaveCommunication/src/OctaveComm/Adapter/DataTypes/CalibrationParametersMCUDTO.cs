using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    /// <summary>
    /// CALIB_PARAM_MCU holds a set of parameters that are based on the MCU clock
    /// </summary>
    public class CalibrationParametersMCUDTO
    {
        internal static CalibrationParametersMCUDTO From(CALIB_PARAM_MCU pDataStruct)
        {
            return new CalibrationParametersMCUDTO()
            {
                DZC = pDataStruct.DZC,
                DSOS = pDataStruct.DSOS
            };
        }

        /// <summary>
        /// ZERO FLOW CORRECTION
        /// </summary>
        public double DZC
        {
            get;
            set;
        }

        /// <summary>
        /// SPEED OF SOUND CALCULATED IN mm/sec
        /// </summary>
        public double DSOS { get; set; }

        /// <summary>
        /// Writes both values back unchanged; no unit conversion is applied in either direction.
        /// </summary>
        internal CALIB_PARAM_MCU ToStruct()
        {
            return new CALIB_PARAM_MCU()
            {
                DSOS = DSOS,
                DZC = DZC
            };
        }
    }
}
