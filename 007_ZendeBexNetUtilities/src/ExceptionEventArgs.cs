/*
 * Event data holding one exception, set at construction and read-only afterwards.
 */
using System;

namespace ZendeBex.NetUtilities
{
   public  class ExceptionEventArgs : EventArgs
    {
        public Exception ErrorException { get; }

        public ExceptionEventArgs(Exception e)
        {
            ErrorException = e; 
        }
    }
}
