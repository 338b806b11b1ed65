/*
 * Defines an operation whose DoOperation makes no adapter call, so it never updates
 * OperationStatus or OperationType.
 */
using Octave.Communication.OctaveComm.Adapter;

namespace Octave.Communication.Service.Operations.ZeroFlowCalibration
{
    public class StopZeroFlowCalibrationOperation : OperationBase
    {

        override internal void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
        }
    }
}
