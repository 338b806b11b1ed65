/*
 * Tunnel data item identifiers 0 to 7 on a byte base type, so each value fits in one byte.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes.Lora
{
    public enum TunnelDataId : byte
    {
        TUNNEL_DATA_ID_OMS_PARAMS = 0,
        TUNNEL_DATA_ID_LAST_ID = 1,
        TUNNEL_DATA_ID_MEASUREMENT_PARAMS = 2,
        TUNNEL_DATA_ID_LORA_PARAMS = 3,
        TUNNEL_DATA_ID_TIME_PARAMS = 4,
        TUNNEL_DATA_ID_ALARMS = 5,
        TUNNEL_DATA_ID_INFO_DUMP = 6,
        TUNNEL_DATA_ID_DB_PARAMS = 7

    }  ;
}
