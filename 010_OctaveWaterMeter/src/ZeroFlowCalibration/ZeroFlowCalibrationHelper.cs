/*
 * Maps a temperature to an SOS value by linear interpolation in a fixed table built once by the
 * static constructor. The table covers 0 to 74.2. Temperatures outside that range, and NaN, yield
 * 0, so callers must treat 0 as "no value".
 */
using System.Collections.Generic;
using System.Linq;

namespace Octave.WaterMeter.ZeroFlowCalibration
{
    public class ZeroFlowCalibrationHelper
    {
        /// <summary>
        /// Keys must stay in ascending order, because the interpolation loop relies on neighbouring
        /// entries bracketing the input.
        /// </summary>
        private static readonly List<KeyValuePair<double, double>> SOSTemperatureList;

        static ZeroFlowCalibrationHelper()
        {
            SOSTemperatureList = new List<KeyValuePair<double, double>>();
            SOSTemperatureList.Add(new KeyValuePair<double, double>(0, 1402.387));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(5, 1426.167));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(10, 1447.279));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(15, 1465.943));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(20, 1482.358));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(25, 1496.704));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(30, 1509.144));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(35, 1519.826));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(40, 1528.88));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(45, 1536.425));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(50, 1542.565));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(55, 1547.395));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(60, 1550.996));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(65, 1553.443));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(70, 1554.803));
            SOSTemperatureList.Add(new KeyValuePair<double, double>(74.2, 1555.147));
        }

        public static double SOSForTemperature(double pTemperature)
        {
            // The range is recomputed from the table on each call, so adding an entry widens it
            // automatically.
            double temperatureMaxValue = SOSTemperatureList.Max(p => p.Key);
            double temperatureMinValue = SOSTemperatureList.Min(p => p.Key);
            if (pTemperature < temperatureMinValue || pTemperature > temperatureMaxValue)
            {
                // For example, -1 or 80 returns 0 without reaching the loop.
                return 0;
            }
            double sos = 0;
            // The loop never breaks. At a breakpoint such as 5, both the 0–5 and the 5–10 segments
            // match, and the later one wins, with the same result of 1426.167.
            for (int count = 0; count < SOSTemperatureList.Count - 1; count++)
            {
                if (pTemperature >= SOSTemperatureList[count].Key)
                {
                    if (pTemperature <= SOSTemperatureList[count + 1].Key)
                    {
                        // For example, 12.5 uses the 10–15 segment: 1447.279 + 2.5 × (1465.943 −
                        // 1447.279) / 5 = 1456.611.
                        sos = SOSTemperatureList[count].Value + (pTemperature - SOSTemperatureList[count].Key) * (SOSTemperatureList[count + 1].Value - SOSTemperatureList[count].Value) / (SOSTemperatureList[count + 1].Key - SOSTemperatureList[count].Key);
                    }
                }
            }

            return sos;
        }
    }
}
