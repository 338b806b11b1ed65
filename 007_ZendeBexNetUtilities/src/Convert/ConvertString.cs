namespace ZendeBex.NetUtilities.Convert
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using Newtonsoft.Json;
    using ZendeBex.ILog;
    using ZendeBex.Log;

    /// <summary>
    /// The convert string.
    /// </summary>
    public static class ConvertString
    {
        #region Static Fields

        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILogger logger = LoggerFactory.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name);
        #endregion

        #region Public Methods

        /// <summary>
        /// Converts a value into a Boolean value. If convertion fails returns null
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// the result of operation
        /// </returns>
        public static bool? ConvertToBoolean(string value)
        {
            bool? returnValue = null;

            try
            {
                // A null value gives false, not null. Only the FormatException is caught.
                returnValue = Convert.ToBoolean(value);
            }
            catch (FormatException)
            {
                logger.Warn("Unable to convert to Boolean: " + value);

                return null;
            }

            return returnValue;
        }

        /// <summary>
        /// Converts a value into an Int value. If convertion fails returns null
        /// </summary>
        /// <param name="value">
        /// The string value.
        /// </param>
        /// <param name="styles">
        /// The number styles.
        /// </param>
        /// <returns>
        /// the result of operation
        /// </returns>
        public static int? ConvertToInt(string value, NumberStyles styles = NumberStyles.Integer)
        {
            int? returnValue = null;
            int intValue = 0;

            // The invariant culture keeps parsing the same on every machine. Overflow and null
            // also end in TryParse returning false, so they give null.
            if (int.TryParse(value, styles, CultureInfo.InvariantCulture, out intValue))
            {
                returnValue = intValue;
            }
            else
            {
                logger.Warn("Unable to convert to Int: " + value);
            }

            return returnValue;
        }

        /// <summary>
        /// Converts the value into a Float value. If convertion fails returns null
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The converted float
        /// </returns>
        public static float? ConvertToFloat(string value)
        {
            float? returnValue = null;

            try
            {
                // Uses the current culture, so "1.5" may fail or parse differently from one
                // machine to another. Null gives 0, not null.
                returnValue = Convert.ToSingle(value);
            }
            catch (System.FormatException)
            {
                logger.Warn(value + " is not a number in a valid format.");
            }
            catch (System.OverflowException)
            {
                logger.Warn(string.Format("{0} represents a number that is less than {1} or greater than {2}.", value, float.MinValue, float.MaxValue));
            }

            return returnValue;
        }

        /// <summary>
        /// Converts the value into a double value. If convert fails returns null
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// the result of operation
        /// </returns>
        public static double? ConvertToDouble(string value)
        {
            double? returnValue = null;

            try
            {
                // Same culture-dependent parsing as ConvertToFloat; null gives 0.
                returnValue = Convert.ToDouble(value);
            }
            catch (System.FormatException)
            {
                logger.Warn(value + " is not a number in a valid format.");
            }
            catch (System.OverflowException)
            {
                logger.Warn(string.Format("{0} represents a number that is less than {1} or greater than {2}.", value, double.MinValue, double.MaxValue));
            }

            return returnValue;
        }

        /// <summary>
        /// Converter of Hex String to bytes array
        /// </summary>
        /// <param name="value">
        /// The value
        /// </param>
        /// <returns>
        /// The Hex string byte array
        /// </returns>
        public static byte[] ConverHexStringToBytes(string value)
        {
            byte[] outPutbuf = null;
            try
            {
                // An odd trailing character is dropped: "ABC" gives one byte, 0xAB.
                int numChars = value.Length / 2;
                byte[] bytes = new byte[numChars];
                using (var reader = new StringReader(value))
                {
                    // Each loop reads two characters and parses them as one base-16 byte; a
                    // non-hex pair throws and the whole result is null.
                    for (int i = 0; i < numChars; i++)
                        bytes[i] =
                          Convert.ToByte(new string(new char[2] { (char)reader.Read(), (char)reader.Read() }), 16);
                }
                outPutbuf = bytes;
            }
            catch (Exception ex)
            {
                // Null input also ends up here, from value.Length, and gives null.
                logger.Warn(string.Format("Unable to convert {0} into Byte Array: {1}", value, ex));
            }

            return outPutbuf;
        }

        /// <summary>
        /// Converter of Byte array to Hex String
        /// </summary>
        /// <param name="bytes">
        /// The bytes array to convert
        /// </param>
        /// <returns>
        /// The Hex String value
        /// </returns>
        public static string ConvertBytesToHexString(byte[] bytes)
        {
            try
            {
                var hex = new StringBuilder(bytes.Length * 2);

                foreach (byte b in bytes)
                    hex.AppendFormat("{0:x2}", b);

                return hex.ToString();
            }
            catch (Exception ex)
            {
                logger.Warn(string.Format("Unable to convert Byte Array To Hex String: {0}", ex));
                return null;
            }
        }

        /// <summary>
        /// The parse enum.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <typeparam name="T">
        /// Type of the Enum to be converted to.
        /// </typeparam>
        /// <returns>
        /// The result of the convertion.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// value cannot be parsed into the enum type.
        /// </exception>
        /// <exception cref="OverflowException">
        /// value is outside the range of the underlying type of
        ///     enumType.
        /// </exception>
        public static T ParseEnum<T>(string value)
        {
            T returnValue = default(T);

            try
            {
                // Parsing ignores case. Numeric strings such as "99" also parse, which is why
                // IsDefined is checked next.
                returnValue = (T)Enum.Parse(typeof(T), value, true);
                // Rejects values that are not named members, for example "99" on an enum with no
                // member 99. Flag combinations are also rejected.
                if (!Enum.IsDefined(typeof(T), returnValue))
                {
                    var message = string.Format("{0} is outside the range of the underlying type of {1}", value, typeof(T));
                    logger.Warn(message);
                    // OverflowException is not an ArgumentException, so it skips the catch below
                    // and reaches the caller without a second log line.
                    throw new OverflowException(message);
                }
            }
            catch (ArgumentException a)
            {
                logger.Warn(string.Format("Failed parsing of {0} to a {1}: {2}", value, typeof(T), a));
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// Converts an array of strings to an array of integers.
        /// </summary>
        /// <param name="stringIntegers">
        /// the array of strings.
        /// </param>
        /// <param name="styles">
        /// The number styles.
        /// </param>
        /// <returns>
        /// Returns a converted array. If an exception occurs, returns null.
        /// </returns>
        public static int[] ToIntegers(string[] stringIntegers, NumberStyles styles = NumberStyles.Integer)
        {
            int[] resultArray = null;
            if (stringIntegers != null)
            {
                int length = stringIntegers.Length;
                int[] valueArray = new int[length];
                bool success = true;
                for (int i = 0; i < length; i++)
                {
                    // Every entry is parsed, even after a failure, so that every bad entry gets
                    // logged; one failure gives null for the whole array.
                    if (!int.TryParse(stringIntegers[i], styles, CultureInfo.InvariantCulture, out valueArray[i]))
                    {
                        success = false;
                        logger.Warn(string.Format("Failed Int32.TryParse({0}, {1})", stringIntegers[i], styles));
                    }
                }

                if (success)
                {
                    resultArray = valueArray;
                }
            }
            else
            {
                logger.Warn("Null array");
            }

            return resultArray;
        }

        /// <summary>
        /// Converts a collection of any type of <paramref name="elements"/>, of any size, into a string.
        /// </summary>
        /// <typeparam name="TElement">
        /// The type of the elements in the collection.
        /// </typeparam>
        /// <param name="elements">
        /// The array of elements.
        /// </param>
        /// <returns>
        /// The string containing all the elements of the collection in the form "[element1,element2,...,elemeltN]"
        /// </returns>
        public static string ArrayToString<TElement>(IList<TElement> elements)
        {
            StringBuilder builder = new StringBuilder("[");
            if (elements != null)
            {
                foreach (TElement element in elements)
                {
                    // Nested lists are written recursively through dynamic, so [[1,2],3] gives
                    // "[[1,2],3]". Null elements are written as "null".
                    builder.AppendFormat(CultureInfo.InvariantCulture, "{0},", element is IList ? ArrayToString((dynamic)element) : element == null ? "null" : element.ToString());
                }
            }

            var length = builder.Length;
            // Replaces the trailing comma with the closing bracket; an empty or null list gives
            // "[]".
            if (length > 1)
            {
                builder.Replace(',', ']', length - 1, 1);
            }
            else
            {
                builder.Append(']');
            }

            return builder.ToString();
         }

        /// <summary>
        /// Generates a <see cref="NameValueCollection"/> form "key1=value1,key2=value2..."
        /// </summary>
        /// <param name="value">
        /// The string to parse, of the form "key1=value1,key2,value2,...".
        /// </param>
        /// <param name="delimiters">
        /// The delimiters, if not specified, commas will be the default delimiters.
        /// </param>
        /// <returns>
        /// The <see cref="NameValueCollection"/> corresponding to the string, if the string is of the incorrect form, null is returned.
        /// </returns>
        public static NameValueCollection GetNameValueCollection(string value, char[] delimiters)
        {
            if (string.IsNullOrEmpty(value))
            {
                logger.Warn("Received empty value when generating key=value pairs");
                return null;
            }

            // With null or empty delimiters, String.Split splits on whitespace, not on commas as
            // the summary says.
            string[] keyValuePairCollection = value.Split(delimiters);
            NameValueCollection nameValueCollection = new NameValueCollection();
            foreach (string keyValuePair in keyValuePairCollection)
            {
                // Exactly one '=' is required in each pair, so values that contain '=' and empty
                // pieces such as a trailing comma make the whole result null.
                string[] elements = keyValuePair.Split('=');
                if (elements.Length != 2)
                {
                    logger.Warn(keyValuePair + " is not a single key=value pair");
                    return null;
                }

                // Duplicate keys are kept; NameValueCollection joins their values with commas.
                nameValueCollection.Add(elements[0].Trim(), elements[1].Trim());
            }

            return nameValueCollection;
        }

        /// <summary>
        /// Gets a dictionary from a JSON string
        /// </summary>
        /// <param name="json">
        /// A string in JASON format.
        /// </param>
        /// <returns>
        /// Dictionary mapped to the JSON string
        /// </returns>
        /// <exception cref="ArgumentNullException">Throws when the input <paramref name="json"/> is empty.</exception>
        /// <exception cref="InvalidOperationException">Throws when JSON deserialization fails or deserializes into an invalid object.</exception>
        /// <exception cref="JsonSerializationException">Any json serialization failure.</exception>
        public static Dictionary<string, object> JsonStringToDictionary(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                // The message is passed as the parameter name, since this overload takes only
                // paramName.
                throw new ArgumentNullException("JsonStringToDictionary: null " + json);
            }

            // Nested objects and arrays come back as JToken values, not as dictionaries or lists.
            Dictionary<string, object> result = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            if (result == null)
            {
                // A JSON literal null deserializes to null and is reported here.
                throw new InvalidOperationException("DeserializeObject returned null when trying to deserialize " + json);
            }

            return result;
        }
        #endregion
    }
}
