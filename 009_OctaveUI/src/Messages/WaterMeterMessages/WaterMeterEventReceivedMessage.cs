using GalaSoft.MvvmLight.Messaging;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.UI.Messages.WaterMeterMessages
{
    /// <summary>
    /// Water meter Event received message
    /// </summary>
    public class WaterMeterEventReceivedMessage : MessageBase
    {
        /// <summary>
        /// Water meter event
        /// </summary>
        public EventBase Event { get; set; }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="pEvent">Event to send to VM</param>
        public WaterMeterEventReceivedMessage(EventBase pEvent)
        {
            // Receivers may need to inspect the runtime subtype of EventBase.
            Event = pEvent;
        }
    }
}
