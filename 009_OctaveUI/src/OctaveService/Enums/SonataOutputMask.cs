/*
 * Gives each output option its own bit, from 0x0001 to 0x4000, so options combine with bitwise OR.
 */
using System;

namespace Octave.UI.OctaveService.Enums
{
    [Flags]
    public enum SonataOutputMask
    {
        None = 0,
        CommunicationMode = 0x0001,
        Encoder = 0x0002,
        Pulses = 0x0004,
        PulsesAdv = 0x0008,
        AlermOverPulses = 0x0010,
        A3g = 0x0020,
        A3gDs = 0x0040,
        A3gAdv = 0x0080,
        A3gAdv2 = 0x0100,
        Wmbus = 0x0200,
        SigFox = 0x0400,
        Allegro = 0x0800,
        Pressure = 0x1000,
        EncoderExtended = 0x2000,
        MainHostCfg = 0x4000,
        /// <summary>
        /// All is 0x67BF. It leaves out A3gDs, Allegro and Pressure, so those three bits are not in
        /// All.
        /// </summary>
        All = (CommunicationMode | Encoder | Pulses | PulsesAdv | AlermOverPulses | A3g | A3gAdv| A3gAdv2 | Wmbus | SigFox | EncoderExtended | MainHostCfg)
    }
}
