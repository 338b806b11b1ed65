/*
 * Writes an extended table 3 to a meter, parameters first and then each point in list order.
 * Whenever the writes succeed it reads the table back, without consulting m_readAfterSet. The
 * number of points read back comes from the Size the meter reports, not from the list that was
 * written. Any response for which CheckForErrorAndUpdateStatus returns true ends DoOperation and
 * leaves both result properties unassigned.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using System.Collections.Generic;

namespace Octave.Communication.Service.Operations.Set
{
    /// <summary>
    /// Set Tabel 3 extended operation class
    /// </summary>
    public class SetTable3ExtendedOperation : OperationBase
    {
        private readonly Table3ExParametersDTO m_table3Parameters;
        private readonly List<Table3ExPointDTO> m_table3Points;

        public List<Table3ExPointDTO> Table3PointsResult { get; private set; }

        public Table3ExParametersDTO Table3ParametersDTOResult { get; private set; }

        public SetTable3ExtendedOperation(Table3ExParametersDTO pTable3Parameters, List<Table3ExPointDTO> pTable3Points)
        {
            m_table3Parameters = pTable3Parameters;
            m_table3Points = pTable3Points;
        }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GeneralResponse localResponse = pOctaveCommAdapter.SetTable3ExtendeddParams(m_table3Parameters);

            if (CheckForErrorAndUpdateStatus(localResponse)) return;

            // An empty point list skips straight to the read-back. A failure on any point stops
            // before the later points are sent.
            foreach (var localPoint in m_table3Points)
            {
                localResponse = pOctaveCommAdapter.SetTable3ExtendedPoint(localPoint);

                if (CheckForErrorAndUpdateStatus(localResponse)) return;
            }

            GetTable3ExParamsResponse localGetTable3ParamsResponse = pOctaveCommAdapter.GetTable3ExParams();

            if (CheckForErrorAndUpdateStatus(localGetTable3ParamsResponse)) return;

            List<Table3ExPointDTO> localGetTable3PointsResponseList = new List<Table3ExPointDTO>();

            // Points are read by index from 0 up to the smaller of the reported Size and 23. For
            // example, Size 5 gives indices 0 to 4, Size 40 gives 0 to 22 (23 points), and Size 0
            // gives an empty list.
            for (int i = 0; i < localGetTable3ParamsResponse.Table3ExParametersDTO.Size && i < 23; i++)
            {
                GetTable3ExPointResponse localGetTable3PointResponse = pOctaveCommAdapter.GetTable3ExPoint((ushort)i);

                if (CheckForErrorAndUpdateStatus(localGetTable3PointResponse)) return;

                localGetTable3PointsResponseList.Add(localGetTable3PointResponse.Table3ExPointDTO);
            }

            // Both results are assigned together, and only after every point read has succeeded.
            Table3ParametersDTOResult = localGetTable3ParamsResponse.Table3ExParametersDTO;
            Table3PointsResult = localGetTable3PointsResponseList;
        }
    }
}
