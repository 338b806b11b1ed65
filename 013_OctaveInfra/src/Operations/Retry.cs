using System;
using System.Collections.Generic;
using System.Threading;

namespace Octave.Infra.Operations
{
    public static class Retry
    {
        /// <summary>
        /// Calls the action up to numberOfTries times until it returns the expected result, waiting
        /// between tries; returns the last result. With catchExceptions a throwing try counts as a
        /// failed one, and only a throw from the last try is passed on.
        /// </summary>
        public static T Execute<T>(Func<T> action, TimeSpan delayBetweenTries, int numberOfTries, T expected, bool catchExceptions, bool waitBetweenTries)
        {
            T result = default(T);
            Exception lastException = null;
            for (var i = 0; i < numberOfTries; i++)
            {
                if (i > 0 && waitBetweenTries)
                {
                    Thread.Sleep(delayBetweenTries);
                }

                try
                {
                    result = action();
                    lastException = null;
                }
                catch (Exception ex) when (catchExceptions)
                {
                    lastException = ex;
                    continue;
                }

                if (EqualityComparer<T>.Default.Equals(result, expected))
                {
                    break;
                }
            }

            if (lastException != null)
            {
                throw lastException;
            }

            return result;
        }
    }
}
