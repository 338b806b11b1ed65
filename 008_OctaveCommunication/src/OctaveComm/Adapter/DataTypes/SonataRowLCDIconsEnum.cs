/*
 * Row LCD icon indices: 34 members with explicit values 0 through 33; Bar1 to Bar9 are 0 to 8, so
 * here a bar's index is its number minus one.
 */
namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    /// <summary>
    /// SonataRowLCDIconsEnum enum.
    /// </summary>
    public enum SonataRowLCDIconsEnum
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
		Dp1 = 9,
		Dp2 = 10,
		Dp3 = 11,
		Dp4 = 12,
		Comma1 = 13,
		ArrowUp = 14,
		Arrow = 15,
		ArroDown = 16,
		M3H = 17,
		GPM = 18,
		LiterHour = 19,
		LiterSecond = 20,
		M3 = 21,
		Liter = 22,
		Gal = 23,
		Ft3 = 24,
		LowBattery = 25,
		Tamper = 26,
		Burst = 27,
		Leak = 28,
		Nfc = 29,
		Dry = 30,
		Shabat = 31,
		Error = 32,
		G3 = 33,
    }
}
