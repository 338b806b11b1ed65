/*
 * Declares the logging contract. ILogger exposes an enabled flag and two message overloads, one
 * with an exception, for each of five levels. ILoggerFactory hands out loggers by name, optionally
 * from a named repository.
 */
namespace ZendeBex.ILog
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents logger methods for Debug, Error, Fatal, Info, and Warning levels.
    /// </summary>
    public interface ILogger
    {
        bool DebugEnabled { get; }
        bool ErrorEnabled { get; }
        bool FatalEnabled { get; }
        bool InfoEnabled { get; }
        bool WarnEnabled { get; }
        /// <summary>
        /// When the caller argument is omitted, the compiler fills it with the calling member's
        /// name; passing a value, even an empty string, overrides that.
        /// </summary>
        void Debug(object message, [CallerMemberName]string caller = null);
        void Debug(object message, Exception ex, [CallerMemberName]string caller = null);
        void Error(object message, [CallerMemberName]string caller = null);
        void Error(object message, Exception ex, [CallerMemberName]string caller = null);
        void Fatal(object message, [CallerMemberName]string caller = null);
        void Fatal(object message, Exception ex, [CallerMemberName]string caller = null);
        void Info(object message, [CallerMemberName]string caller = null);
        void Info(object message, Exception ex, [CallerMemberName]string caller = null);
        void Warn(object message, [CallerMemberName]string caller = null);
        void Warn(object message, Exception ex, [CallerMemberName]string caller = null);
        /// <summary>
        /// Takes a message, a length and a Level in one call instead of one method per level; what
        /// it does with the length is left to implementations.
        /// </summary>
        void Substring(string message, int length, Level level, [CallerMemberName]string caller = null);
    }

    public interface ILoggerFactory
    {
        ILogger GetLogger(string name);
        /// <summary>
        /// The second overload adds a repository name next to the logger name.
        /// </summary>
        ILogger GetLogger(string name, string repository);
    }
}
