/*
 * Stores zero-flow calibration results on the meter. The speed and zero-flow values become the
 * DSOS and DZC fields of a new calibration parameters DTO, which is written and then always read
 * back, whatever the read-after-set flag says. The values read back are exposed through
 * CalibrationParametersMCUDTO, which stays unset if either call fails.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.ZeroFlowCalibration
{
    public class SaveZeroFlowCalibrationResultsOperation : OperationBase
    {
        private readonly float m_speed;
        private readonly float m_zeroFlow;

        public SaveZeroFlowCalibrationResultsOperation(float pSpeed, float pZeroFlow)
        {
            m_speed = pSpeed;
            m_zeroFlow = pZeroFlow;
        }
        override internal void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            // Only DZC and DSOS are given values; the DTO's other fields keep their defaults when
            // it is written.
            CalibrationParametersMCUDTO TCalibrationParametersMCUDTO = new CalibrationParametersMCUDTO
            {
                DZC = m_zeroFlow,
                DSOS = m_speed
            };

            // Set calibration Prameters
            GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetCalibrationParameters(TCalibrationParametersMCUDTO);
            if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                return;

            // Get Calibration Parameters
            GetCalibrationParametersResponse TGetCalibrationParametersResponse = pOctaveCommAdapter.GetCalibrationParameters();
            if (CheckForErrorAndUpdateStatus(TGetCalibrationParametersResponse))
                return;

            CalibrationParametersMCUDTO = TGetCalibrationParametersResponse.CalibrationParametersMcudto;
        }

        public CalibrationParametersMCUDTO CalibrationParametersMCUDTO { get; private set; }
    }
}
