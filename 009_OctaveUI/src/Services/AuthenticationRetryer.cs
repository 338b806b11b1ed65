/*
 * Runs an async operation and repeats it after the failures a caller's filter selects, asking a
 * callback before each retry and giving up after a fixed number of retries.
 */
using Octave.UI.SystemNotifications;
using System;
using System.Threading.Tasks;
using log4net;

namespace Octave.UI.Services
{
    public class AuthenticationRetryer
    {
        private readonly int _maxAttempts;

        private static readonly ILog Log = LogManager.GetLogger(typeof(AuthenticationRetryer));

        public AuthenticationRetryer(int maxAttempts)
        {
            _maxAttempts = maxAttempts;
        }

        public async Task<TResult> ExecuteAsync<TResult>(Func<Task<TResult>> action, Func<Exception, bool> exceptionFilter,
            Func<bool> retryNotification)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            int attempts = 0;
            while (true)
            {
                // Example with maxAttempts 2: failures raise attempts to 1, then 2; a third
                // failure fails the when clause, so it is logged and rethrown, and action runs at
                // most three times. A false answer from retryNotification returns default(TResult)
                // instead of retrying.
                try
                {
                    return await action();
                }
                catch (Exception ex) when (attempts < _maxAttempts && exceptionFilter(ex))
                {
                    Log.Error(ex);
                    attempts++;
                    if (retryNotification())
                    {
                        continue;
                    }
                    return default;
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    throw;
                }
            }
        }
    }
}
