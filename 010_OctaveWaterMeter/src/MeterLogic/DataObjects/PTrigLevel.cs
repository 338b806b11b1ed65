/*
 * Splits one ushort into three 5-bit fields and joins them again: Value in bits 0–4, Low in bits
 * 5–9 and High in bits 10–14. Bit 15 is dropped in both directions.
 */
namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public class PTrigLevel
    {
        #region constants
        private const ushort PtriglevMask = 0x1F;
        private const ushort PtriglevLowShift = 5;
        private const ushort PtriglevHighShift = 10;
        #endregion
        #region Properties
        public ushort Value { get; set; }
        public ushort High { get; set; }
        public ushort Low { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Masks each part to its low five bits before shifting, so no part spills into its
        /// neighbour. For example, High 1, Low 2 and Value 3 give 1024 + 64 + 3 = 1091.
        /// </summary>
        public ushort CalculateRawValue()
        {           
            return (ushort)(((ushort)((High & PtriglevMask) << PtriglevHighShift) | (ushort)((Low & PtriglevMask) << PtriglevLowShift)) | (ushort)((Value) & PtriglevMask));
        }
        public static PTrigLevel From(ushort pTrigLevelValue)
        {
            return new PTrigLevel {Value = (ushort) ((ushort) (pTrigLevelValue) & PtriglevMask), 
                Low = (ushort) ((ushort) (pTrigLevelValue >> PtriglevLowShift) & PtriglevMask), 
                High = (ushort) ((ushort) (pTrigLevelValue >> PtriglevHighShift) & PtriglevMask)};
        }
     
        #endregion
    }
}
