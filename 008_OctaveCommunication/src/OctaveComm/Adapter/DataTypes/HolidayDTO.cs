/*
 * Copies the holiday mode byte and the COM enable byte between the native E_HOLIDAY struct and a
 * DTO. Both bytes move unchanged in each direction.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class HolidayDTO
    {
        public byte Mode { get; set; }

        public byte UcEnDis_COM { get; set; }

        internal static HolidayDTO From(E_HOLIDAY pDataStructure)
        {
            return new HolidayDTO
            {
                Mode = pDataStructure.mode,
                UcEnDis_COM = pDataStructure.ucEnDis_Com
            };
        }

        internal E_HOLIDAY ToStruct()
        {
            return new E_HOLIDAY
            {
                mode = Mode,
                ucEnDis_Com = UcEnDis_COM
            };
        }
    }
}
