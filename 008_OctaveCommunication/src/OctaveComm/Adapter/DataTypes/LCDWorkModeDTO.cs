/*
 * Holds the LCD work mode as a ushort and builds the native LCD_WORK_MODE struct from it.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class LCDWorkModeDTO
    {
        public ushort Mode { get; set; }

        internal LCD_WORK_MODE ToStruct()
        {
            return new LCD_WORK_MODE { Mode = Mode };
        }
    }
}
