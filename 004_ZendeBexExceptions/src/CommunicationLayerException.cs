/*
 * Exception for communication-layer failures that can carry an integer error code or wrap an inner
 * exception.
 */
using System;

namespace ZendeBex.Exceptions
{
    public class CommunicationLayerException : Exception
    {
        public CommunicationLayerException(string message) : base(message)
        {
        }

        public CommunicationLayerException(string message, int errorCode) : base(message)
        {
            this.ErrorCode = errorCode;
        }

        public CommunicationLayerException(string message, Exception inner) : base(message, inner)
        {
        }
        /// <summary>
        /// Read-only, and left at 0 by the message-only and inner-exception constructors.
        /// </summary>
        public int ErrorCode { get; }
    }
}
