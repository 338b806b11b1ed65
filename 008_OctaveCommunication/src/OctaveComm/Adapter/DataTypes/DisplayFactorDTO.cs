/*
 * Moves the native ushort display multiplier into Multiplayer and back unchanged, so From and
 * ToStruct are exact inverses. No range is checked, so zero passes through as is.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;


namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class DisplayFactorDTO
    {
        internal static DisplayFactorDTO From(DISPL_FACTOR pDataStruct)
        {
            return new DisplayFactorDTO()
            {
                Multiplayer = pDataStruct.multiplayer
            };
        }

        public ushort Multiplayer { get; set; }

        internal DISPL_FACTOR ToStruct()
        {
            return new DISPL_FACTOR()
            {
                multiplayer = Multiplayer
            };
        }
    }
}
