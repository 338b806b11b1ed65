/*
 * Extends the data log item with four pressure bytes and formats one log line for it. From fills
 * the inherited Positive and Negative values and the four pressure readings from
 * PRESSURE_DATA_LOG_ITEM.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    using System;

    using Octave.Communication.Service.Operations.MeterLogs;
    using Octave.Communication.OctaveComm.Wrapper.Structs;

    public class PressureDataLogItemDTO : DataLogItemDTO
    {
        public byte PsiPressure { get; set; }
        public byte PsiPressueMinimum { get; set; }
        public byte PsiPressureMaximum { get; set; }
        public byte PsiPressureAverage { get; set; }

        internal new static PressureDataLogItemDTO From(PRESSURE_DATA_LOG_ITEM pDataStructure)
        {
            return new PressureDataLogItemDTO
                    {
                        Positive = pDataStructure.dbPositive,
                        Negative = pDataStructure.dbNegative,
                        PsiPressure = pDataStructure.PsiPressure,
                        PsiPressueMinimum = pDataStructure.PsiPressueMinimum,
                        PsiPressureAverage = pDataStructure.PsiPressureAverage,
                        PsiPressureMaximum = pDataStructure.PsiPressureMaximum
                    };
        }

        /// <summary>
        /// Builds a tab-separated line. It uses the positive and negative values passed in, not the
        /// inherited properties, followed by pressure, minimum, average and maximum in that order.
        /// Example: positive 1.5, negative 0, pressure 3, minimum 1, average 2 and maximum 4 give
        /// the date text, then 1.5, 0, 3, 1, 2, 4, with the fixed padding between them.
        /// </summary>
        public override string ToString(DateTime curDateTime, LogFormat logFormat, double positive, double negative)
        {
            var curDateTimeStr = DateTimeToString(curDateTime, logFormat);

            var result = string.Format(
                                "{0}\t{1}       \t{2}         \t{3}\t         {4}\t         {5}\t         {6}",
                                curDateTimeStr,
                                positive,
                                negative,
                                PsiPressure,
                                PsiPressueMinimum,
                                PsiPressureAverage,
                                PsiPressureMaximum);
            return result;
        }
    }
}
