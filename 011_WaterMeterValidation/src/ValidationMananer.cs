/*
 * Base class whose connection details are static properties, so a single set of values is shared
 * by every subclass and instance in the process.
 */
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace WaterMeter.Validation
{
    public class ValidationMananer
    {
        public static byte UserLevel { get; set; }
        public static int Major { get; set; }
        public static int Minor { get; set; }
        public static int Build { get; set; }

        /// <summary>
        /// Sets all four values together; until it is called, each one keeps its default of 0.
        /// </summary>
        public static void SetConnectionInfo(byte userLevel, int major, int minor, int build)
        {
            UserLevel = userLevel;
            Major = major;
            Minor = minor;
            Build = build;
        }
    }
}
