using System.Linq;

using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    /// <summary>
    /// Time distribution for leakage tests.
    /// </summary>
    public class CzHistogramItem
    {
        public const int HistDaysNum = 7;     // maximum histogram days.
        public const int HistMonthsNum = 12;    // maximum histogram months

        /// <summary>
        /// Copying c'tor
        /// </summary>
        /// <param name="pCzHistogramItem">Item to copy from</param>
        public CzHistogramItem(CzHistogramItem pCzHistogramItem)
        {
            // The copy gets its own three bool arrays, so changing an element in one item leaves
            // the other as it was.
            InitHour = pCzHistogramItem.InitHour;
            EndHour = pCzHistogramItem.EndHour;
            InitWeekDay = pCzHistogramItem.InitWeekDay.ToArray();
            EndWeekDay = pCzHistogramItem.EndWeekDay.ToArray();
            Months = pCzHistogramItem.Months.ToArray();
        }

        /// <summary>
        /// Default C'tor
        /// </summary>
        private CzHistogramItem()
        { }

        /// <summary>
        /// Creation from DTO object.
        /// </summary>
        /// <param name="pCzTmDistStrDTO">DTO object</param>
        /// <returns></returns>
        public static CzHistogramItem From(CzTmDistStrDTO pCzTmDistStrDTO)
        {
            // Only the start-month mask is read from the DTO; ToDTO writes Months back to that
            // same field.
            return new CzHistogramItem
            {
                InitHour = HourToDisplay(pCzTmDistStrDTO.iniHour),
                EndHour = HourToDisplay(pCzTmDistStrDTO.endHour),
                InitWeekDay = HistDayToDisplay((CzHistDay)pCzTmDistStrDTO.iniWeekMask),
                EndWeekDay = HistDayToDisplay((CzHistDay)pCzTmDistStrDTO.endWeekMask),
                Months = HistMonthsToDisplay((CzHistMonth)pCzTmDistStrDTO.iniMonthMask)
            };
        }

        /// <summary>
        /// Hour from time in BCD format
        /// </summary>
        public byte InitHour { get; set; }

        /// <summary>
        /// Hour from time in BCD format
        /// </summary>
        public byte EndHour { get; set; }

        /// <summary>
        /// Week days from mask
        /// </summary>
        public bool[] InitWeekDay { get; set; }

        /// <summary>
        /// Week days from mask
        /// </summary>
        public bool[] EndWeekDay { get; set; }

        /// <summary>
        /// Months from mask
        /// </summary>
        public bool[] Months { get; set; }

        /// <summary>
        /// Convert to DTO object.
        /// </summary>
        /// <returns></returns>
        public CzTmDistStrDTO ToDTO()
        {
            return new CzTmDistStrDTO
            {
                iniHour = HourToValue(InitHour),
                endHour = HourToValue(EndHour),
                iniWeekMask = HistDayToValue(InitWeekDay),
                endWeekMask = HistDayToValue(EndWeekDay),
                iniMonthMask = HistMonthsToValue(Months)
            };
        }

        /// <summary>
        /// Hour from time in BCD format
        /// </summary>
        /// <param name="bVal"></param>
        /// <returns>Hour value</returns>
        public static byte HourToDisplay(byte bVal)
        {
            // BCD decode: 0x23 gives 2*10 + 3 = 23. A nibble above 9 is not rejected, so 0x2A
            // gives 30.
            int bytHigh = bVal >> 4;
            int bytLow = (bVal & 0x0f);
            return (byte)((bytHigh * 10) + bytLow);
        }

        /// <summary>
        ///  Hour to time in BCD format
        /// </summary>
        /// <param name="bVal"></param>
        /// <returns></returns>
        public static byte HourToValue(byte bVal)
        {
            // BCD encode: 23 gives (2 << 4) | 3 = 0x23. Input above 99 gives a high digit that
            // overflows the nibble, so only 0 to 99 round-trips.
            byte bytHigh = (byte)(bVal / 10);
            byte bytLow = (byte)(bVal - (bytHigh * 10));
            return (byte)((bytHigh << 4) | bytLow);
        }

        /// <summary>
        /// Get week day mask.
        /// </summary>
        /// <param name="bval"></param>
        /// <returns></returns>
        public static byte HistDayToValue(bool[] bval)
        {
            byte val = 0;
            // An array of any length other than seven yields an empty mask of zero and no error. A
            // null array throws.
            if (bval.Length == HistDaysNum)
            {
                // Bit order is Monday first at bit 0 through Sunday at bit 6, and it must match
                // the element order of HistDayToDisplay.
                val |= (byte)(bval[0] ? 1 : 0);
                val |= (byte)(bval[1] ? 2 : 0);
                val |= (byte)(bval[2] ? 4 : 0);
                val |= (byte)(bval[3] ? 8 : 0);
                val |= (byte)(bval[4] ? 16 : 0);
                val |= (byte)(bval[5] ? 32 : 0);
                val |= (byte)(bval[6] ? 64 : 0);
            }
            return val;
        }

        /// <summary>
        /// Get week day from mask.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static bool[] HistDayToDisplay(CzHistDay val)
        {
            // The element order here, Monday to Sunday, is the index order that HistDayToValue
            // packs into bits 0 to 6.
            return new bool[]
            {
                val.HasFlag(CzHistDay.Monday),
                val.HasFlag(CzHistDay.Tuesday),
                val.HasFlag(CzHistDay.Wednsday),
                val.HasFlag(CzHistDay.Thursday),
                val.HasFlag(CzHistDay.Friday),
                val.HasFlag(CzHistDay.Saturday),
                val.HasFlag(CzHistDay.Sunday)
            };
        }

        /// <summary>
        /// Get months mask.
        /// </summary>
        /// <param name="bval"></param>
        /// <returns></returns>
        public static ushort HistMonthsToValue(bool[] bval)
        {
            ushort val = 0;
            // A length other than twelve yields zero, which means no months selected.
            if (bval.Length == HistMonthsNum)
            {
                // January is bit 0 and December is bit 11, so the upper four bits of the mask are
                // always zero.
                val |= (ushort)(bval[0] ? 0x0001 : 0);
                val |= (ushort)(bval[1] ? 0x0002 : 0);
                val |= (ushort)(bval[2] ? 0x0004 : 0);
                val |= (ushort)(bval[3] ? 0x0008 : 0);
                val |= (ushort)(bval[4] ? 0x0010 : 0);
                val |= (ushort)(bval[5] ? 0x0020 : 0);
                val |= (ushort)(bval[6] ? 0x0040 : 0);
                val |= (ushort)(bval[7] ? 0x0080 : 0);
                val |= (ushort)(bval[8] ? 0x0100 : 0);
                val |= (ushort)(bval[9] ? 0x0200 : 0);
                val |= (ushort)(bval[10] ? 0x0400 : 0);
                val |= (ushort)(bval[11] ? 0x0800 : 0);
            }
            return val;
        }

        /// <summary>
        /// Method to convert bit field to the Display objects related boolean array.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static bool[] HistMonthsToDisplay(CzHistMonth val)
        {
            // January to December in index order, matching the bit order used by
            // HistMonthsToValue.
            return new bool[]
            {
                val.HasFlag(CzHistMonth.January),
                val.HasFlag(CzHistMonth.February),
                val.HasFlag(CzHistMonth.March),
                val.HasFlag(CzHistMonth.April),
                val.HasFlag(CzHistMonth.May),
                val.HasFlag(CzHistMonth.June),
                val.HasFlag(CzHistMonth.July),
                val.HasFlag(CzHistMonth.August),
                val.HasFlag(CzHistMonth.September),
                val.HasFlag(CzHistMonth.October),
                val.HasFlag(CzHistMonth.November),
                val.HasFlag(CzHistMonth.December)
            };
        }

        /// <summary>
        /// Compares by value, with arrays compared element by element. It hides object.Equals, and
        /// a null item or array throws.
        /// </summary>
        public static bool Equals(CzHistogramItem obj1, CzHistogramItem obj2)
        {
            return obj1.InitHour == obj2.InitHour
                   && obj1.EndHour == obj2.EndHour
                   && obj1.InitWeekDay.SequenceEqual(obj2.InitWeekDay)
                   && obj1.EndWeekDay.SequenceEqual(obj2.EndWeekDay)
                   && obj1.Months.SequenceEqual(obj2.Months);
        }

        public static bool NotEquals(CzHistogramItem obj1, CzHistogramItem obj2)
        {
            return !Equals(obj1, obj2);
        }
    }
}
