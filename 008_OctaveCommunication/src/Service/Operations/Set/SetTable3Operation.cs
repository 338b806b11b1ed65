/*
 * Writes a table 3 to a meter with SetTable3Params, followed by one SetTable3Point call per list
 * entry. It then reads the parameters and points back without checking m_readAfterSet. If
 * CheckForErrorAndUpdateStatus returns true for a response at any step, DoOperation ends before
 * either result property is set.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using System.Collections.Generic;

namespace Octave.Communication.Service.Operations.Set
{
    /// <summary>
    /// Set table 3 operation class
    /// </summary>
    public class SetTable3Operation : OperationBase
    {
        private readonly Table3ParametersDTO m_table3Parameters;
        private readonly List<Table3PointDTO> m_table3Points;

        public List<Table3PointDTO> Table3PointsResult { get; private set; }

        public Table3ParametersDTO Table3ParametersDTOResult { get; private set; }

        public SetTable3Operation(Table3ParametersDTO pTable3Parameters, List<Table3PointDTO> pTable3Points)
        {
            m_table3Parameters = pTable3Parameters;
            m_table3Points = pTable3Points;
        }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GeneralResponse localResponse = pOctaveCommAdapter.SetTable3Params(m_table3Parameters);

            if (CheckForErrorAndUpdateStatus(localResponse)) return;

            // Points are sent in list order, and an empty list sends none.
            foreach (var localPoint in m_table3Points)
            {
                localResponse = pOctaveCommAdapter.SetTable3Point(localPoint);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            GetTable3ParamsResponse localGetTable3ParamsResponse = pOctaveCommAdapter.GetTable3Params();

            if (CheckForErrorAndUpdateStatus(localGetTable3ParamsResponse)) return;

            List<Table3PointDTO> localGetTable3PointsResponseList = new List<Table3PointDTO>();

            // The read-back count is the reported Size capped at 23, independent of how many
            // points were written. Writing 3 points to a table whose Size reads as 10 yields ten
            // readings, indices 0 to 9.
            for (int i = 0; i < localGetTable3ParamsResponse.Table3ParametersDTO.Size && i < 23; i++)
            {
                GetTable3PointResponse localGetTable3PointResponse = pOctaveCommAdapter.GetTable3Point((ushort)i);

                if (CheckForErrorAndUpdateStatus(localGetTable3PointResponse)) return;

                localGetTable3PointsResponseList.Add(localGetTable3PointResponse.Table3PointDTO);
            }

            // The results reflect the table as the meter reports it, not the input lists.
            Table3ParametersDTOResult = localGetTable3ParamsResponse.Table3ParametersDTO;
            Table3PointsResult = localGetTable3PointsResponseList;
        }
    }
}
