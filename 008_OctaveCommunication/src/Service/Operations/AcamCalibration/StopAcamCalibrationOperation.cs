/*
 * Stops ACAM calibration by sending a single STOP_CAL mode request and passing the response to the
 * shared error check; unlike the start operation, it writes no advanced configuration first.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.AcamCalibration
{
    public class StopAcamCalibrationOperation : OperationBase
    {
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            var modeDTO = new AcamCalibModeDTO { Mode = Octave.Communication.OctaveComm.Adapter.DataTypes.eAcamCalibrationMode.STOP_CAL };
            var startCalibrationResponse = pOctaveCommAdapter.EnableACAMCalibration(modeDTO);
            CheckForErrorAndUpdateStatus(startCalibrationResponse);
        }
    }
}
