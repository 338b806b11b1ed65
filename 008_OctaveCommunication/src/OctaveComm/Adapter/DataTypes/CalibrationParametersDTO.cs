using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    /// <summary>
    /// Read-only results of a calibration calculation, copied from the float fields of CalibParam.
    /// </summary>
    public class CalibrationParametersDTO
    {
        internal static CalibrationParametersDTO From(CalibParam pCalCalcParam)
        {
            return new CalibrationParametersDTO()
            {
                Speed = pCalCalcParam.fSpeed,
                ZeroFlow = pCalCalcParam.fZeroFlow
            };
        }

        /// <summary>
        /// The zero flow correction value
        /// </summary>
        public float ZeroFlow { get; set; }

        /// <summary>
        /// The speed of sound calculation result
        /// </summary>
        public float Speed { get; set; }
    }
}
