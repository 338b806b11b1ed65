/*
 * Writes a sleep mode configuration with SetSleepModeConfig and sets SleepModeCfgDTOResult. It
 * uses the meter's read-back when the inherited m_readAfterSet flag is set, and the input DTO
 * otherwise. A failing write stops before any read, and a failing read leaves the result
 * unassigned.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    /// <summary>
    /// Set special functions operation class
    /// </summary>
    public class SetSpecialFunctionsOperation : OperationBase
    {
        private readonly SleepModeCfgDTO m_sleepModeCfgDTO;
        public SleepModeCfgDTO SleepModeCfgDTOResult { get; private set; }

        public SetSpecialFunctionsOperation(SleepModeCfgDTO pSleepModeCfgDTO)
        {
            m_sleepModeCfgDTO = pSleepModeCfgDTO;
        }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GeneralResponse localResponse = pOctaveCommAdapter.SetSleepModeConfig(m_sleepModeCfgDTO);

            if (CheckForErrorAndUpdateStatus(localResponse)) return;

            if (m_readAfterSet)
            {
                GetSleepModeConfigResponse localGetResponse = pOctaveCommAdapter.GetSleepModeConfig();

                if (CheckForErrorAndUpdateStatus(localGetResponse)) return;

                SleepModeCfgDTOResult = localGetResponse.SleepModeCfgDTO;
            }
            else
            {
                // This branch makes no second round trip, and the result is the value passed to
                // the constructor.
                SleepModeCfgDTOResult = m_sleepModeCfgDTO;
            }
        }
    }
}
