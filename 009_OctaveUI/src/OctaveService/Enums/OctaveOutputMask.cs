/*
 * Gives each output option its own bit, from 0x0001 to 0x2000, so options combine with bitwise OR.
 */
using System;

namespace Octave.UI.OctaveService.Enums
{
    [Flags]
    public enum OctaveOutputMask
    {
        None = 0,
        CommunicationMode = 0x0001,
        Encoder = 0x0002,
        Pulses = 0x0004,
        Q4_20 = 0x0008,
        Modbus = 0x0010,
        Mbus = 0x0020,
        MbusAdvanced = 0x0040,
        AlarmOverPulse = 0x0080,       
        MbusAlarmOverPulse = 0x0100,
        CzConfig = 0x0200,
        CzConfigBase = 0x0400,
        /// <summary>
        /// This is a bit of its own, not Pulses | Q4_20 (0x000C).
        /// </summary>
        PulsesAndQ4_20 = 0x0800,
        EncoderExtended = 0x1000,
        PulsesAdv = 0x2000,
      
    }
}
