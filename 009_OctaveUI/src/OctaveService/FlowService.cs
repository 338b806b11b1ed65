using System.Collections.ObjectModel;
using System.Linq;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using WaterMeter.Validation.Limits;

namespace Octave.UI.OctaveService
{
    /// <summary>
    /// Narrows the output settings choices for the Default user level (OutputSettingsViewModel
    /// calls it only at that level).
    /// </summary>
    public static class FlowService
    {
        /// <summary>
        /// Raw resolution is kept only for the higher user levels, whatever the output.
        /// </summary>
        public static ObservableCollection<Resolution> LimitResolutionValues(IWaterMeter pMeter, ObservableCollection<Resolution> pValues,
            OutputType pOutputType, PulseAndQ420Type pPulseAndQ420Type)
        {
            return new ObservableCollection<Resolution>(pValues.Where(r => r != Resolution.Point3Zero1));
        }

        /// <summary>
        /// Keeps the default range: no narrower polling period is known for a Modbus mode.
        /// </summary>
        public static Limit<byte> LimitModbusPollingPeriod(IWaterMeter pMeter, Limit<byte> pLimit, ModbusModeType pMode)
        {
            return pLimit;
        }

        /// <summary>
        /// Keeps the default range: no narrower polling period is known for an M-Bus mode.
        /// </summary>
        public static Limit<byte> LimitMbusPollingPeriod(IWaterMeter pMeter, Limit<byte> pLimit, MbusModeType pMode)
        {
            return pLimit;
        }
    }
}
