/*
 * Starts ACAM calibration with two adapter calls. It first writes the advanced configuration given
 * to the constructor, then sends a START_CAL mode request. When the first call reports an error,
 * the operation returns before any start request is sent.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.AcamCalibration
{
    public class StartAcamCalibrationOperation : OperationBase
    {
        private readonly AcamAdvCnfgDTO m_acamAdvCnfgDTO;

        public StartAcamCalibrationOperation(AcamAdvCnfgDTO pAcamAdvCnfgDTO)
        {
            m_acamAdvCnfgDTO = pAcamAdvCnfgDTO;
        }


        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            var response = pOctaveCommAdapter.SetAcamAdvancedConfiguration(m_acamAdvCnfgDTO);
            if (CheckForErrorAndUpdateStatus(response))
            {
                return;
            }
            var modeDTO = new AcamCalibModeDTO { Mode = Octave.Communication.OctaveComm.Adapter.DataTypes.eAcamCalibrationMode.START_CAL };
            // The result of this last check is not acted on further, since nothing follows it.
            var startCalibrationResponse = pOctaveCommAdapter.EnableACAMCalibration(modeDTO);
            CheckForErrorAndUpdateStatus(startCalibrationResponse);

        }
    }
}
