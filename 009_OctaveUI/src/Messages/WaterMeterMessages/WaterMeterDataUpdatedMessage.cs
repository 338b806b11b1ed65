using GalaSoft.MvvmLight.Messaging;
using Octave.WaterMeter.MeterLogic;

namespace Octave.UI.Messages.WaterMeterMessages
{
    /// <summary>
    /// A message to be sent when water meter data has been updated
    /// </summary>
    public class WaterMeterDataUpdatedMessage : MessageBase
    {
        /// <summary>
        /// The water meter that was updated
        /// </summary>
        public IWaterMeter WaterMeter { get; private set; }

        /// <summary>
        /// The initializing constructor
        /// </summary>
        /// <param name="pWaterMeter"></param>
        public WaterMeterDataUpdatedMessage(IWaterMeter pWaterMeter)
        {
            // The meter is passed by reference, so receivers see its current state, not a
            // snapshot.
            WaterMeter = pWaterMeter;
        }
    }
}
