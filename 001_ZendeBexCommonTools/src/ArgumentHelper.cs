using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZendeBex.ILog;

namespace ZendeBex.CommonTools
{
    public static class ArgumentHelper
    {
        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> naming the first argument whose value is null,
        /// after logging it when a logger is given.
        /// </summary>
        public static void ThrowArgumentException(IDictionary<string, object> args, ILogger logger = null, [CallerMemberName] string caller = null)
        {
            foreach (KeyValuePair<string, object> arg in args)
            {
                if (arg.Value == null)
                {
                    logger?.Error($"Argument '{arg.Key}' is null", caller);
                    throw new ArgumentNullException(arg.Key);
                }
            }
        }
    }
}
