/*
 * Carries one pressure reading as a float. From copies it from the value field of PRESSURE_VALUE,
 * and ToStruct writes it back into a new struct, with no unit conversion or rounding on the way.
 */
using ZendeBex.Log;
using Wrapper = Octave.Communication.OctaveComm.Wrapper;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Wrapper.Structs;
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class PressureValueDTO
    {
        internal static PressureValueDTO From(PRESSURE_VALUE pPressure)
        {
            return new PressureValueDTO()
            {
                Value = pPressure.value
            };
        }

        public float Value { get; set; }

        internal PRESSURE_VALUE ToStruct()
        {
            return new PRESSURE_VALUE()
            {
                value = this.Value
            };
        }
    }
}
