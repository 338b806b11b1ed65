/*
 * Writes a numbered Debug entry when a tracer is created and a matching one when it is disposed,
 * so a scope's entry and exit pair up by id. All tracing goes through one static logger that can
 * be set only once. Until it is set, every CreateTracer overload returns null and logs nothing.
 * Each tracer takes its id from a shared counter, logs its "In" text at construction and keeps the
 * "Out" text and context for Dispose.
 */
namespace ZendeBex.ILog
{
    using System;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Threading;

    public class ScopeTracer : IDisposable
    {
        /// <summary>
        /// With no context format the bare pair is used, else the pair with a separator: id 5 and
        /// context "Load" give "#5 In: Load", then "#5 Out: Load".
        /// </summary>
        public const string IN_NO_CONTEXT = "In";
        public const string OUT_NO_CONTEXT = "Out";
        public const string IN_CONTEXT = "In: ";
        public const string OUT_CONTEXT = "Out: ";

        private static readonly object LOGGER_GUARD = new object();
        private readonly object _guard = new object();
        /// <summary>
        /// Shared by all tracers in the process; the first id handed out is 1.
        /// </summary>
        private static long _id;
        /// <summary>
        /// Volatile so the unlocked null checks in Logger see a logger written by another thread.
        /// </summary>
        private static volatile ILogger _logger;
        private string _context;
        private string _out;

        private ScopeTracer(string contextFormat, params object[] contextList)
        {
            // thread-safe
            var id = Id;

            string inContext, scopeContext;

            // A null or empty format leaves Context empty, so the entries read just "#3 In" and
            // "#3 Out".
            if (string.IsNullOrEmpty(contextFormat))
            {
                inContext = string.Format("#{0} {1}", id, IN_NO_CONTEXT);
                Out = string.Format("#{0} {1}", id, OUT_NO_CONTEXT);
                Context = string.Empty;
            }
            else
            {
                inContext = string.Format("#{0} {1}", id, IN_CONTEXT);
                Out = string.Format("#{0} {1}", id, OUT_CONTEXT);
                // The format is applied only when arguments are given; a lone format string is
                // used verbatim, braces included.
                Context = contextList != null && contextList.Length > 0
                    ? string.Format(CultureInfo.InvariantCulture, contextFormat, contextList)
                    : contextFormat;
            }

            // Passes an empty caller explicitly so the compiler does not insert the constructor's
            // name.
            Logger.Debug(inContext + Context, string.Empty);
        }

        public static ILogger Logger
        {
            get
            {
                if (_logger == null)
                    return null;
                ILogger logger;
                lock (LOGGER_GUARD)
                {
                    logger = _logger;
                }

                return logger;
            }
            set
            {
                // only allow to change logger once
                if (_logger != null || value == null)
                    return;
                // Only the first non-null value is kept; null and later assignments return early,
                // and the new logger logs one Debug entry announcing tracing.
                lock (LOGGER_GUARD)
                {
                    _logger = value;
                    _logger.Debug("Turned-on scope tracing");
                }
            }
        }

        private static long Id
        {
            get
            {
                // Interlocked.Increment returns the incremented value, so concurrent tracers never
                // share an id.
                return Interlocked.Increment(ref _id);
            }
        }

        private string Context
        {
            get
            {
                lock (_guard)
                    return _context;
            }
            set
            {
                lock (_guard)
                    _context = value;
            }
        }

        private string Out
        {
            get
            {
                lock(_guard)
                    return _out;
            }
            set
            {
                lock(_guard)
                    _out = value;
            }
        }

        /// <summary>Create a new tracer</summary>
        /// <param name="contextFormat">(O) Format of context description</param>
        /// <param name="contextList">(O) List of parameters used in <paramref name="contextFormat"/></param>
        public static ScopeTracer CreateTracer(string contextFormat, params object[] contextList)
        {
            ScopeTracer tracer = null;
            if (Logger != null)
                tracer = new ScopeTracer(contextFormat, contextList);
            return tracer;
        }

        public static ScopeTracer CreateTracer(string superContext, int startIndex, int length, string contextFormat, params object[] contextList)
        {
            ScopeTracer tracer = null;
            if (Logger != null)
            {
                // Takes at most length characters from startIndex: "ABCDEFG", 2 and 10 give
                // Min(10, 5) = 5 characters, "CDEFG", logged as "inner: CDEFG".
                var context = superContext.Substring(startIndex, Math.Min(length, superContext.Length - startIndex));
                var innerContext = string.Format(CultureInfo.InvariantCulture, contextFormat, contextList);
                tracer = new ScopeTracer("{0}: {1}", innerContext, context);
            }
            return tracer;
        }

        public static ScopeTracer CreateTracer(object context)
        {
            ScopeTracer tracer = null;
            // The text is passed with no arguments, so it is logged verbatim.
            if (Logger != null)
                tracer = new ScopeTracer(context.ToString());
            return tracer;
        }

        public static ScopeTracer CreateTracer([CallerMemberName]string callerName = null)
        {
            ScopeTracer tracer = null;
            if (Logger != null)
                tracer = new ScopeTracer(callerName);
            return tracer;
        }

        /// <summary>Dispose!</summary>
        public void Dispose()
        {
            // Reuses the texts built at construction; each call writes another Out entry.
            Logger.Debug(Out + Context, string.Empty);
        }
    }
}
