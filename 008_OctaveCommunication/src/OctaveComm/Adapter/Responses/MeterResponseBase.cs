/*
 * Base for meter responses: a settable status plus a command type that each subclass fixes.
 */
namespace Octave.Communication.OctaveComm.Adapter.Responses
{
    public abstract class MeterResponseBase
    {
        public ResponseStatus ResponseStatus { get; set; }
        public abstract MeterCommandType ResponseType { get; }
    }
}
