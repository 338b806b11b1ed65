/*
 * Flag set: OutputStream, CommunicationSniffer and DebugTrace in bits 0 to 2.
 */
using System;

namespace Octave.WaterMeter.Recording
{
    [Flags]
    public enum RecordingType
    {
        OutputStream            = 0x01,
        CommunicationSniffer    = 0x02,
        DebugTrace              = 0x04,
    }
}
