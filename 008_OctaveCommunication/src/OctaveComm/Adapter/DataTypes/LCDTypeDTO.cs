/*
 * Wraps the LCD type byte and copies it unchanged to and from the native LCD_TYPE struct.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System;
using System.Linq.Expressions;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class LCDTypeDTO
    {
        public byte Type { get; set; }

        internal static LCDTypeDTO From(LCD_TYPE pLCDType)
        {
            return new LCDTypeDTO { Type = pLCDType.Type };
        }

        internal LCD_TYPE ToStruct()
        {
            return new LCD_TYPE { Type = Type };
        }
    }
}
