/*
 * USA LCD icon indices: 46 members with explicit values 0 through 45 and no gaps.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    /// <summary>
    /// SonataUsaLCDIconsEnum enum.
    /// </summary>
    public enum SonataUsaLCDIconsEnum
    {
        Bar1 = 0,

        Bar2 = 1,

        Bar3 = 2,

        Bar4 = 3,

        Bar5 = 4,

        Bar6 = 5,

        Bar7 = 6,

        Bar8 = 7,

        Bar9 = 8,

        /// <summary>
        /// Dp1 to Dp11 run 9 to 19, so each DpN is N plus 8, e.g. Dp5 is 13.
        /// </summary>
        Dp1 = 9,

        Dp2 = 10,

        Dp3 = 11,

        Dp4 = 12,

        Dp5 = 13,

        Dp6 = 14,

        Dp7 = 15,

        Dp8 = 16,

        Dp9 = 17,

        Dp10 = 18,

        Dp11 = 19,

        /// <summary>
        /// Comma1 to Comma8 run 20 to 27; these indices differ from the row layout, where Comma1 is
        /// 13.
        /// </summary>
        Comma1 = 20,

        Comma2 = 21,

        Comma3 = 22,

        Comma4 = 23,

        Comma5 = 24,

        Comma6 = 25,

        Comma7 = 26,

        Comma8 = 27,

        ArrowUp = 28,

        Arrow = 29,

        ArroDown = 30,

        M3H = 31,

        GPM = 32,

        LiterHour = 33,

        LiterSecond = 34,

        M3 = 35,

        Ft3 = 36,

        USG = 37,

        LowBattery = 38,

        Tamper = 39,

        Burst = 40,

        Leak = 41,

        Nfc = 42,

        Dry = 43,

        Shabat = 44,

        Error = 45,
    }
}
