/*
 * Two-way mapping of ACAM_ADV_CNG that exposes only its trigger level byte, which the struct
 * stores as TriggerLavel.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AcamAdvCnfgDTO
    {
        public byte TriggerLevel { get; set; }

        internal static AcamAdvCnfgDTO From(ACAM_ADV_CNG pDataStruct)
        {
            return new AcamAdvCnfgDTO
            {
                TriggerLevel = pDataStruct.TriggerLavel
            };
        }
        internal ACAM_ADV_CNG ToStruct()
        {
            ACAM_ADV_CNG _result = new ACAM_ADV_CNG
            {
                TriggerLavel = this.TriggerLevel                
            };
            // A new eight-byte zero array is supplied on every call, so the reserved field is
            // never null and reserved bytes read earlier are not echoed back.
            _result.Reserved = new byte[8];
            return _result;
        }
    }
}
