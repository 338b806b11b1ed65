/*
 * Bit flags for output options. All is 0x0003, with both defined bits set.
 */
using System;

namespace Octave.UI.OctaveService.Enums
{
    [Flags]
    public enum AllegroOutputMask
    {
        None = 0,
        CommunicationMode = 0x0001,
        Allegro = 0x0002,
        All = CommunicationMode | Allegro
    }
}
