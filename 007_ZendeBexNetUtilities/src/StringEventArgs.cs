/*
 * Event data holding one string, set at construction; the setter is private.
 */
using System;

namespace ZendeBex.NetUtilities
{
    public class StringEventArgs : EventArgs
    {
        public StringEventArgs(string eventArg)
        {
            EventArg = eventArg;
        }

        public string EventArg { get; private set;}
    }
}
