/*
 * Empty marker class; unlike the other messages, it does not derive from MessageBase.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.Messages
{
    public class ClosedGraphWindowMessage
    {
    }
}
