/*
 * Reads measurement parameters: the system ticks always, and the ACAM registers only when the ASIC
 * type given to the constructor is ACAM.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetSonataMeasParamsOperation : OperationBase
    {
        private readonly AsicType m_asicType;

        public GetSonataMeasParamsOperation(AsicType asicType)
        {
            m_asicType = asicType;
        }

        public SystemTicksDTO SystemTicksDTO { get; private set; }
        public AcamRegistersDTO AcamRegistersDTO { get; private set; }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GetSystemTicksResponse getSystemTicksResponse = pOctaveCommAdapter.GetSystemTicks();
            if (CheckForErrorAndUpdateStatus(getSystemTicksResponse)) return;
            // Stored before the optional register read, so a later register failure still leaves
            // the new tick value in place.
            SystemTicksDTO = getSystemTicksResponse.SystemTicksDTO;

            // For any other ASIC type AcamRegistersDTO is not touched and keeps its earlier value.
            if (m_asicType == AsicType.ACAM)
            {
                GetAcamRegistersResponse getACAMRegistersResponse = pOctaveCommAdapter.GetAcamRegisters();
                if (CheckForErrorAndUpdateStatus(getACAMRegistersResponse)) return;
                AcamRegistersDTO = getACAMRegistersResponse.AcamRegistersDTO;
            }
        }
    }
}
