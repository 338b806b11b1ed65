/*
 * Builds a log item from two native doubles and formats it as one tab-separated text line.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.Communication.Service.Operations.MeterLogs;
using System;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class DataLogItemDTO : OctaveComm.Adapter.DataTypes.Log.BaseDataLogItemDTO 
    {
        /// <summary>
        /// The line uses the positive and negative arguments, not the item's own properties, after
        /// a time string from DateTimeToString. The fixed spaces after each tab pad the columns.
        /// </summary>
        public override string ToString(DateTime curDateTime, LogFormat logFormat, double positive, double negative)
        {
            string strLogTime = DateTimeToString(curDateTime, logFormat);
            return string.Format("{0}\t{1}       \t{2}        ", strLogTime, positive, negative);
        }

        internal static DataLogItemDTO From(DATA_LOG_ITEM pDataStructure)
        {
            return new DataLogItemDTO()
            {
                Positive = pDataStructure.dbPositive,
                Negative = pDataStructure.dbNegative
            };
        }
    }
}
