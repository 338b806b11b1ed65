/*
 * Message-only exception for communication timeouts, derived directly from Exception rather than
 * CommunicationLayerException.
 */
using System;

namespace ZendeBex.Exceptions
{
    public class CommunicationTimeoutException: Exception
    {
        public CommunicationTimeoutException(string message) : base(message)
        {
        }
    }
}
