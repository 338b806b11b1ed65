/*
 * Exception carrying a PtmErrorCode; only the two-argument constructor sets a code, and the other
 * constructors use Nothing.
 */
using System;

namespace ZendeBex.Exceptions
{
    public class PtmException : Exception
    {
        public PtmException(string message):base(message)
        {
            ErrorCode=PtmErrorCode.Nothing; 
        }

        public PtmException(string message, PtmErrorCode errorCode):base(message)
        {
            this.ErrorCode = errorCode;
        }

        public PtmException(string message, Exception inner) : base(message, inner)
        {
            ErrorCode=PtmErrorCode.Nothing; 
        }

        /// <summary>
        /// Read-only, so the code set at construction cannot change later.
        /// </summary>
        public PtmErrorCode ErrorCode { get; }
    }
}
