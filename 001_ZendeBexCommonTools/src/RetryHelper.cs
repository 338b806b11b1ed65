/*
 * Retry helpers that run a synchronous delegate up to numberOfRetry times, pausing after each
 * failure with a delay multiplied by factor. The first success returns at once; if all attempts
 * fail, every caught exception is thrown in one AggregateException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZendeBex.CommonTools
{
    public class RetryHelper
    {
        public static async Task<Tout> RetryAction<Tout, Tin>(Func<Tin, Tout> action, Tin param, TimeSpan delayBetweenRetries, int numberOfRetry, double factor)
        {
            var exceptions = new List<Exception>();
            // numberOfRetry counts total attempts; zero or less means the action never runs and an
            // empty AggregateException is thrown.
            for (var i = 0; i < numberOfRetry; i++)
            {
                try
                {
                    return action(param);
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);

                    await Task.Delay(delayBetweenRetries)
                        .ConfigureAwait(false);

                    // A 100 ms delay with factor 2 waits 100, 200, then 400 ms; the wait also
                    // happens after the last failure.
                    delayBetweenRetries = TimeSpan.FromMilliseconds(delayBetweenRetries.TotalMilliseconds * factor);
                }

            }

            throw new AggregateException(exceptions);
        }

        /// <summary>
        /// Same retry loop for delegates with no result.
        /// </summary>
        public static async Task RetryAction<Tin>(Action<Tin> action, Tin param, TimeSpan delayBetweenRetries, int numberOfRetry, double factor)
        {
            var exceptions = new List<Exception>();
            for (var i = 0; i < numberOfRetry; i++)
            {
                try
                {
                    action(param);

                    return;
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);

                    await Task.Delay(delayBetweenRetries)
                        .ConfigureAwait(false);

                    delayBetweenRetries = TimeSpan.FromMilliseconds(delayBetweenRetries.TotalMilliseconds * factor);
                }

            }

            throw new AggregateException(exceptions);
        }
    }
}
