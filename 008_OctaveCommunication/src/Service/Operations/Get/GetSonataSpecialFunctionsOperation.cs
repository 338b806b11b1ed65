/*
 * Reads the meter's test mode setting with one adapter call and stores it in TestModeDTO when the
 * response passes the error check; on failure the property keeps its earlier value.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetSonataSpecialFunctionsOperation : OperationBase
    {
        public TestModeDTO TestModeDTO { get; private set; }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GetTestModeResponse getTestModeResponse = pOctaveCommAdapter.GetTestMode();
            if (CheckForErrorAndUpdateStatus(getTestModeResponse)) return;
            TestModeDTO = getTestModeResponse.TestModeDTO;
        }
    }
}
