/*
 * Converts four one-byte display settings between the native struct and a DTO, renaming displ_mode
 * to DispMode and alt_mode_timer to AltModeTimer.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;


namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class DisplayPropertiesDTO
    {
        public byte Units { get; set; }

        /// <summary>
        ///  Display Mode, can be one of the following:
        ///  0 – No flow indication
        ///  1 – Positive volume
        ///  2 – Negative volume
        ///  3 – Net volume
        ///  4 – Absolute volume
        /// </summary>
        public byte DispMode { get; set; }

        public byte Precision { get; set; }

        public byte AltModeTimer { get; set; }

        internal static DisplayPropertiesDTO From(DISPL_PROP pDataStruct)
        {
            return new DisplayPropertiesDTO()
            {
                Units = pDataStruct.units,
                DispMode = pDataStruct.displ_mode,
                Precision = pDataStruct.precision,
                AltModeTimer = pDataStruct.alt_mode_timer
            };
        }

        /// <summary>
        /// All four members stay byte on both sides, and DispMode is not checked against the
        /// documented modes, so any byte value passes through as is.
        /// </summary>
        internal DISPL_PROP ToStruct()
        {
            return new DISPL_PROP()
            {
                units = Units,
                displ_mode = DispMode,
                precision = Precision,
                alt_mode_timer = AltModeTimer
            };
        }
    }
}
