/*
 * Holds one TimeDistrib entry, made of four byte values and one ushort, and converts it to and
 * from the native struct. CzConfigDTO calls both methods once per array element.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class CzTmDistStrDTO
    {
        public byte iniHour
        {
            get; set;
        }

        public byte endHour
        {
            get; set;
        }

        public byte iniWeekMask
        {
            get; set;
        }

        public byte endWeekMask
        {
            get; set;
        }

        public ushort iniMonthMask
        {
            get; set;
        }

        internal static CzTmDistStrDTO From(CZ_TmDistStr pDataStructure)
        {
            return new CzTmDistStrDTO()
            {
                iniHour = pDataStructure.iniHour,
                endHour = pDataStructure.endHour,
                iniWeekMask = pDataStructure.iniWeekMask,
                endWeekMask = pDataStructure.endWeekMask,
                iniMonthMask = pDataStructure.iniMonthMask
            };
        }

        /// <summary>
        /// Writes back the same five members From reads, with matching types, so no value is
        /// narrowed. A From then ToStruct round trip returns the original entry.
        /// </summary>
        internal CZ_TmDistStr ToStruct()
        {
            return new CZ_TmDistStr()
            {
                iniHour = this.iniHour,
                endHour = this.endHour,
                iniWeekMask = this.iniWeekMask,
                endWeekMask = this.endWeekMask,
                iniMonthMask = this.iniMonthMask
            };
        }
    }
}
