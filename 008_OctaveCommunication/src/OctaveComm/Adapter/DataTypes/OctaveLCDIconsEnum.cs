/*
 * LCD icon indices: 85 members with explicit values 0 through 84, with no gaps and no duplicates;
 * the numbering follows declaration position, not the numbers in the names.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    /// <summary>
    /// OctaveLCDIconsEnum enum.
    /// </summary>
    public enum OctaveLCDIconsEnum
    {
        Serial = 0,
		Comma1 = 1,
		BackFlow = 2,
		Leak = 3,
		Comma2 = 4,
		LowBattery = 5,
		Burst = 6,
		Comma3 = 7,
		Comma4 = 8,
		Comma5 = 9,
		Barrel = 10,
		M3 = 11,
		Tamper = 12,
		LiterSecond = 13,
		IFlow = 14,
		Shabat = 15,
		Dry = 16,
		IVolume = 17,
		GVolume = 18,
		AVolume = 19,
		M3H = 20,
		LiterMinute = 21,
		GPM = 22,
		Deg100 = 23,
		Error = 24,
		Net = 25,
		Forward = 26,
		S1Icon = 27,
		S2Icon = 28,
		Background = 29,
		AccReset = 30,
		S3Icon = 31,
		Ft3 = 32,
        Celcious = 33,
		/// <summary>
		/// Bar indices do not follow bar numbers: Bar12 down to Bar1 take 34 to 41, and Bar5 to
		/// Bar8 take 45 to 48, so a bar's index cannot be computed from its number.
		/// </summary>
		Bar12 = 34,
		Bar11 = 35,
		Bar10 = 36,
		Bar9 = 37,
		Bar4 = 38,
		Bar3 = 39,
		Bar2 = 40,
		Bar1 = 41,
		ArrorwUp = 42,
		Arrow = 43,
		ArrowDown = 44,
		Bar5 = 45,
		Bar6 = 46,
		Bar7 = 47,
		Bar8 = 48,
        Farhenheit = 49,
        Pulse1 = 50,
        Pulse2 = 51,
        A4_20 = 52,
        AmiType = 53,
        Dp7Icon = 54,
        Dp8Icon = 55,
        Dp13Icon = 56,
        Dp14Icon = 57,
        Dp15Icon = 58,
        Dp16Icon = 59,

        Dp9Icon = 60,

        P10Icon = 61,

        P11Icon = 62,

        P20Icon = 63,

        P21Icon = 64,

        P30Icon = 65,

        P31Icon = 66,

        P40Icon = 67,

        P41Icon = 68,

        P50Icon = 69,

        P51Icon = 70,

        P60Icon = 71,

        P61Icon = 72,

        P70Icon = 73,

        P71Icon = 74,

        P80Icon = 75,

        P81Icon = 76,

        Dp18Icon = 77,

        Dp19Icon = 78,

        /// <summary>
        /// Dp6 down to Dp1 take 79 to 84 in reverse, e.g. Dp1 is 84 while Dp7 is 54.
        /// </summary>
        Dp6Icon = 79,

        Dp5Icon = 80,

        Dp4Icon = 81,

        Dp3Icon = 82,

        Dp2Icon = 83,

        Dp1Icon = 84,

    }
}
