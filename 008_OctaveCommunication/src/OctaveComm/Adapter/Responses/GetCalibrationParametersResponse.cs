/*
 * Holds a CalibrationParametersMCUDTO, exposed as CalibrationParametersMcudto, and reports the
 * CalibrationParameters command type.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public class GetCalibrationParametersResponse : MeterResponseBase
    {
        public CalibrationParametersMCUDTO CalibrationParametersMcudto { get; set; }

        public override MeterCommandType ResponseType => MeterCommandType.CalibrationParameters;
    }
}
