/*
 * Wraps a log4net logger so that each Debug, Info, Warn, Error or Fatal entry is prefixed with the
 * calling member's name, which the compiler fills in through CallerMemberName. Each level's
 * overload without an exception forwards null and the caller to the overload with an exception.
 * That overload formats the text with FormatMessage and hands it to log4net. Substring cuts a
 * message to a maximum length and, when the chosen level is enabled, sends it through LogByLevel
 * to the matching level method.
 */
using System;
using System.Runtime.CompilerServices;
using ZendeBex.ILog;
using log4net;

namespace ZendeBex.Log
{
    internal sealed class Logger : ILogger
    {
        /// <summary>
        /// Left unset by the parameterless constructor, so every member that reads it needs an
        /// instance built with the log4net logger.
        /// </summary>
        private readonly log4net.ILog _log;
        /// <summary>
        /// These flags are read from the wrapped logger on each access, so they follow any change
        /// to the log4net configuration.
        /// </summary>
        public bool DebugEnabled => _log.IsDebugEnabled;
        public bool ErrorEnabled => _log.IsErrorEnabled;
        public bool FatalEnabled => _log.IsFatalEnabled;
        public bool InfoEnabled => _log.IsInfoEnabled;
        public bool WarnEnabled => _log.IsWarnEnabled;

        //Never should be used. Only for mocking purposes.
        internal Logger()
        {
        }

        internal Logger(log4net.ILog log)
        {
            _log = log;
        }

        public void Debug(object message, [CallerMemberName] string caller = null)
        {
            // The caller is passed on explicitly; if it were left out, the compiler would fill in
            // "Debug" and the entry would name this method instead of the real caller.
            Debug(message, null, caller);
        }

        public void Debug(object message, Exception ex, [CallerMemberName] string caller = null)
        {
            var formatMessage = FormatMessage(message, caller);
            _log.Debug(formatMessage, ex);
        }

        public void Error(object message, [CallerMemberName] string caller = null)
        {
            Error(message, null, caller);
        }

        public void Error(object message, Exception ex, [CallerMemberName] string caller = null)
        {
            var msgFormat = FormatMessage(message, caller);
            _log.Error(msgFormat, ex);
        }

        public void Fatal(object message, [CallerMemberName] string caller = null)
        {
            Fatal(message, null, caller);
        }

        public void Fatal(object message, Exception ex, [CallerMemberName] string caller = null)
        {
            var errorMsg = FormatMessage(message, caller);
            _log.Fatal(errorMsg, ex);
        }

        public void Info(object message, [CallerMemberName] string caller = null)
        {
            Info(message, null, caller);
        }

        public void Info(object message, Exception ex, [CallerMemberName] string caller = null)
        {
            var msgFormat = FormatMessage(message, caller);
            _log.Info(msgFormat, ex);
        }

        public void Warn(object message, [CallerMemberName] string caller = null)
        {
            Warn(message, null, caller);
        }

        public void Warn(object message, Exception ex, [CallerMemberName] string caller = null)
        {
            var msgFormat = FormatMessage(message, caller);
            _log.Warn(msgFormat, ex);
        }
        /// <summary>
        /// Returns without logging when length is zero or negative, the message is null or empty,
        /// or the level is disabled. For example, "abcdef" with length 3 logs "abc", and with
        /// length 10 logs the whole message.
        /// </summary>
        public void Substring(string message, int length, Level level, [CallerMemberName] string caller = null)
        {
            if (length <= 0 || string.IsNullOrEmpty(message) || !IsLoggingLevelEnabled(level))
            {
                return;
            }
            var msgShortened = message.Substring(0, Math.Min(length, message.Length));
            LogByLevel(msgShortened, level, caller);
        }


        private string FormatMessage(object message, string caller)
        {
            // A caller of "Save" with message 42 gives "Save: 42". A null message still gives
            // "Save: ".
            if (!string.IsNullOrWhiteSpace(caller))
            {
                return $"{caller}: {message}";
            }

            // Without a caller name, the text is the message's own string, or null when the
            // message is null.
            return message?.ToString();
        }

        private void LogByLevel(string msgShortened, Level level, string caller)
        {
            // The original caller is forwarded so the shortened entry keeps the name of the member
            // that called Substring. Unknown level values throw.
            switch (level)
            {
                case Level.Debug:
                    Debug(msgShortened, caller);
                    break;
                case Level.Info:
                    Info(msgShortened, caller);
                    break;
                case Level.Warning:
                    Warn(msgShortened, caller);
                    break;
                case Level.Error:
                    Error(msgShortened, caller);
                    break;
                case Level.Fatal:
                    Fatal(msgShortened, caller);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
        }
        private bool IsLoggingLevelEnabled(Level level)
        {
            // Returns false only when the log4net flag for that level is off. Unknown level values
            // throw ArgumentOutOfRangeException before any text is cut.
            switch (level)
            {
                case Level.Debug:
                    if (!DebugEnabled)
                    {
                        return false;
                    }
                    break;
                case Level.Info:
                    if (!InfoEnabled)
                    {
                        return false;
                    }
                    break;
                case Level.Warning:
                    if (!WarnEnabled)
                    {
                        return false;
                    }
                    break;
                case Level.Error:
                    if(!ErrorEnabled)
                    {
                        return false;
                    }
                    break;
                case Level.Fatal:
                    if (!FatalEnabled)
                    {
                        return false;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
            return true;
        }
    }
}
