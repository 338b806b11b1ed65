using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.Messages.WaterMeterMessages
{
    /// <summary>
    /// a message to be sent when a Communicated Water meter Table is updated
    /// </summary>
    public class WaterMeterLCDUpdateMessage : MessageBase
    {
        /// <summary>
        /// is updating enabled by default
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// The initializing constructor
        /// </summary>
        /// <param name="active">state</param>
        public WaterMeterLCDUpdateMessage(bool active)
        {
            // The existing summary says "Table", but this message only carries an on/off flag for
            // LCD updating.
            Active = active;
        }
    }
}
