/*
 * Transceiver exception derived from CommunicationLayerException; its constructors never pass an
 * error code, so ErrorCode always reads 0.
 */
using System;

namespace ZendeBex.Exceptions
{
    public class TranscieverException : CommunicationLayerException
    {
        public TranscieverException(string message) : base(message)
        {
        }

        public TranscieverException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
