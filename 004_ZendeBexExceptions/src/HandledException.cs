/*
 * Wraps an existing exception under a fixed message and keeps the original as InnerException.
 */
using System;

namespace ZendeBex.Exceptions
{
    public class HandledException: Exception
    {
        public HandledException(Exception inner) : base("Error was handled logged", inner) { }
    }
}
