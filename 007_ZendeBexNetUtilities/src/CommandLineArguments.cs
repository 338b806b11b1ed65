/*
 * Turns a string array of arguments into a switch-to-value dictionary. A switch is an argument
 * starting with "/", and the argument after it, if not itself a switch, is its value.
 * ParseCommandLine must run first, and the getters then read the dictionary it fills; further
 * parses add to the same dictionary. Required getters throw ArgumentException when a switch is
 * absent, optional ones fall back to null or a default, and the typed ones convert the text with
 * Convert.ChangeType.
 */
using ZendeBex.Log;
using ZendeBex.NetUtilities.Convert;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZendeBex.NetUtilities
{
    public class CommandLineArguments
    {
        public const string SwitchPrefix = "/";
        public static readonly int SwitchPrefixLength = SwitchPrefix.Length;
        private static readonly ILog.ILogger _logger = LoggerFactory.GetLogger(typeof(CommandLineArguments).FullName);

        private Dictionary<string, string> _arguments;

        public CommandLineArguments()
        {
            _arguments = new Dictionary<string, string>();
        }

        /// <summary>
        /// Example: {"/a", "/b", "v", "/c"} gives a="", b="v", c="" and returns true. A value with
        /// no pending switch clears everything, logs and stops, so the result is false. A repeated
        /// switch makes Dictionary.Add throw.
        /// </summary>
        public bool ParseCommandLine(string[] args)
        {
            string currentSwitch = string.Empty;
            foreach (string argument in args)
            {
                if (IsSwitch(argument))
                {
                    if (!string.IsNullOrEmpty(currentSwitch))
                    {
                        _arguments.Add(currentSwitch, string.Empty);
                    }
                    // Strips the prefix; a bare "/" yields an empty name, which counts as no
                    // pending switch.
                    currentSwitch = argument.Substring(SwitchPrefixLength, argument.Length - SwitchPrefixLength);
                }
                else if (!string.IsNullOrEmpty(currentSwitch))
                {
                    _arguments.Add(currentSwitch, argument);
                    currentSwitch = string.Empty;
                }
                else
                {
                    _arguments.Clear();
                    _logger.Error("Argument value must follow a switch. Command line: " + ConvertString.ArrayToString(args) + ", violating value: " + argument);
                    break;
                }
            }

            // A switch that is the last argument still has to be recorded, with an empty value.
            if (!string.IsNullOrEmpty(currentSwitch))
            {
                _arguments.Add(currentSwitch, string.Empty);
            }

            return _arguments.Count > 0;
        }

        public string GetArgumentValue(string argumentSwitch)
        {
            string argValue = null;
            if (!_arguments.TryGetValue(argumentSwitch, out argValue))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Missing switch: {0}{1}", CommandLineArguments.SwitchPrefix, argumentSwitch));
            }

            return argValue;
        }

        public string GetOptionalArgumentValue(string argumentSwitch)
        {
            string value = null;
            _arguments.TryGetValue(argumentSwitch, out value);
            return value;
        }

        /// <summary>
        /// The switch must exist, but an empty or whitespace value returns defaultValue; for
        /// example "/port 8080" with T as int gives 8080, while a bare "/port" gives defaultValue.
        /// </summary>
        public T GetTypedArgumentValue<T>(string argumentSwitch, T defaultValue = default(T))
        {
            T returnedValue = defaultValue;
            string argValueString = GetArgumentValue(argumentSwitch);
            if (!string.IsNullOrWhiteSpace(argValueString))
            {
                try
                {
                    returnedValue = (T)System.Convert.ChangeType(argValueString, typeof(T));
                }
                catch (Exception ex)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Conversion of value {0} to type {1} failed for switch {2}{3}", argValueString, typeof(T), SwitchPrefix, argumentSwitch),ex);
                }
            }
            return returnedValue;
        }

        /// <summary>
        /// Works like the typed getter above, except that an absent switch also returns
        /// defaultValue instead of throwing.
        /// </summary>
        public T GetOptionalTypedArgumentValue<T>(string argumentSwitch, T defaultValue = default(T))
        {
            T returnedValue = defaultValue;
            string argValueString = GetOptionalArgumentValue(argumentSwitch);
            if (!string.IsNullOrWhiteSpace(argValueString))
            {
                try
                {
                    returnedValue = (T)System.Convert.ChangeType(argValueString, typeof(T));
                }
                catch (Exception ex)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Conversion of value {0} to type {1} failed for switch {2}{3}", argValueString, typeof(T), SwitchPrefix, argumentSwitch),ex);
                }
            }
            return returnedValue;
        }


        public bool ContainsArgument(string argumentSwitch)
        {
            return _arguments.ContainsKey(argumentSwitch);
        }

        private bool IsSwitch(string argument)
        {
            return argument.StartsWith(SwitchPrefix);
        }
    }
}
