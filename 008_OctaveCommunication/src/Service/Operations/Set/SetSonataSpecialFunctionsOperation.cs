/*
 * Writes a test mode DTO to a meter with SetTestMode and fills TestModeDTOResult. The value comes
 * from GetTestMode when the inherited m_readAfterSet flag is set, and from the input itself
 * otherwise. Each response is checked, and a failure returns before TestModeDTOResult is assigned.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    /// <summary>
    /// Set sonata special functions operation class
    /// </summary>
    public class SetSonataSpecialFunctionsOperation : OperationBase
    {
        private readonly TestModeDTO m_testModeDTO;

        public TestModeDTO TestModeDTOResult { get; private set; }

        public SetSonataSpecialFunctionsOperation(TestModeDTO pTestModeDTO)
        {
            m_testModeDTO = pTestModeDTO;
        }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GeneralResponse localResponse = pOctaveCommAdapter.SetTestMode(m_testModeDTO);

            if (CheckForErrorAndUpdateStatus(localResponse)) return;

            if (m_readAfterSet)
            {
                GetTestModeResponse localGetResponse = pOctaveCommAdapter.GetTestMode();

                if (CheckForErrorAndUpdateStatus(localGetResponse)) return;

                // This is the meter's reported test mode, which may differ from m_testModeDTO as
                // sent.
                TestModeDTOResult = localGetResponse.TestModeDTO;
            }
            else
            {
                TestModeDTOResult = m_testModeDTO;
            }
        }
    }
}
