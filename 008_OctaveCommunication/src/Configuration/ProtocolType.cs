/*
 * Names the two transports a meter connection can use: NFC or a COM port.
 */
using ZendeBex.Configuration;
using Octave.Communication.OctaveComm.Adapter;

namespace Octave.Communication.Configuration
{
    public enum ProtocolType
    {
        NFC,
        COMPort
    }
}
