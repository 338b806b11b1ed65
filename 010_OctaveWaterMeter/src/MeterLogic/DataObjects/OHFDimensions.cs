/*
 * Fixes the diameter and length pairs for four high-flow sizes and offers predicates that test
 * whether a given pair matches one of them, along with ready-made GeometryDTO instances built from
 * the same constants.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
    public struct OHFDimensions
    {
        public const double Inch3Diamater = 67.5;
        public const double Inch4Diamater = 86.4;
        public const double Inch6Diamater = 126.3;
        public const double Inch8Diamater = 168.0;

        public const double Inch3Length = 96.7;
        public const double Inch4Length = 120.5;
        public const double Inch6Length = 155.4;
        public const double Inch8Length = 202.6;

        /// <summary>
        /// The test uses exact double equality, so the values must come from these constants; 67.5
        /// with 96.7 matches, but 67.50001 does not.
        /// </summary>
        public static bool Inch3AndInch4(double diameter, double length)
        {
            return ((diameter == Inch3Diamater && length == Inch3Length) ||
                        (diameter == Inch4Diamater && length == Inch4Length));
        }

        public static bool Inch4(double diameter, double length)
        {
            return (diameter == Inch4Diamater && length == Inch4Length);
        }

        public static bool Inch4AndInch6(double diameter, double length)
        {
            return ((diameter == Inch4Diamater && length == Inch4Length) ||
                        (diameter == Inch6Diamater && length == Inch6Length));
        }

        /// <summary>
        /// True only for one of the four matched pairs, so a mixed pair such as diameter 67.5 with
        /// length 120.5 gives false.
        /// </summary>
        public static bool IsOctaveHighFlow(double diameter, double length)
        {
            return ((diameter == Inch3Diamater && length == Inch3Length) ||
                        (diameter == Inch4Diamater && length == Inch4Length) ||
                        (diameter == Inch6Diamater && length == Inch6Length) ||
                        (diameter == Inch8Diamater && length == Inch8Length));
        }

        /// <summary>
        /// Each instance is built from its size's constants, so its Diameter and Length, as
        /// initialized, satisfy IsOctaveHighFlow.
        /// </summary>
        public static GeometryDTO OHF3 = new GeometryDTO() { Diameter = OHFDimensions.Inch3Diamater, Length = OHFDimensions.Inch3Length };
        public static GeometryDTO OHF4 = new GeometryDTO() { Diameter = OHFDimensions.Inch4Diamater, Length = OHFDimensions.Inch4Length };
        public static GeometryDTO OHF6 = new GeometryDTO() { Diameter = OHFDimensions.Inch6Diamater, Length = OHFDimensions.Inch6Length };
        public static GeometryDTO OHF8 = new GeometryDTO() { Diameter = OHFDimensions.Inch8Diamater, Length = OHFDimensions.Inch8Length };
    }
}
