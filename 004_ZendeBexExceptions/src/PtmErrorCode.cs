/*
 * Error codes carried by PtmException; SubtructionError is the only negative value.
 */
namespace ZendeBex.Exceptions
{
    public enum PtmErrorCode
    {
        SubtructionError =-1,
        Nothing = 0,
        MotorDisconnected = 1,
        TransceiverDisconnected = 2,
        DeviceNotFound = 3,
    }
}
