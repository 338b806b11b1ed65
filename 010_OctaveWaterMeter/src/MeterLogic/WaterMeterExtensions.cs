using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.WaterMeter.MeterLogic
{
    public static class WaterMeterExtensions
    {
        /// <summary>
        /// True for an Octave meter, the type that gets the Octave output settings page.
        /// </summary>
        public static bool IsOctave(this IWaterMeter pWaterMeter)
        {
            return pWaterMeter.MeterType == MeterType.Octave;
        }
    }
}
