/*
 * Writes type values as JSON strings reduced to the part before the assembly-name separator, for
 * example "System.String" from "System.String, mscorlib". It is write-only, because CanRead is
 * false and ReadJson throws. Types are matched by their simple name alone, ignoring the namespace.
 * Failures are logged as warnings rather than thrown.
 */
using ZendeBex.ILog;
using ZendeBex.Log;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;


namespace ZendeBex.NetUtilities.Convert
{
    public class TypeJsonConverter : JsonConverter
    {
        public static readonly ILogger LOGGER = LoggerFactory.GetLogger(typeof(TypeJsonConverter).FullName);

        public const string TypeName = "Type";

        public const char TypeSeparator = ',';

        public override bool CanConvert(Type objectType)
        {
            return TypeName.Equals(objectType.Name);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Only a value that Json.NET turns into a single primitive token is handled. Anything
            // else is logged, and no value is written.
            if (JToken.FromObject(value) is JValue jValue)
            {
                string valueStr = jValue.Value.ToString();
                int indexOfComma = IndexOfTopLevelSeparator(valueStr);
                // Keeps the text before the first comma outside brackets, e.g. "System.String, mscorlib" becomes
                // "System.String". A comma at index 0 counts as having no separator.
                if (indexOfComma > 0)
                {
                    writer.WriteValue(valueStr.Substring(0, indexOfComma));
                }
                else
                {
                    writer.WriteValue(string.Empty);
                    LOGGER.Warn(String.Format("Value {0} is expected to be separated by {1}", value, TypeSeparator), "WriteJson");
                }
            }
            else
            {
                LOGGER.Warn(String.Format("Unexpected tupe of value {0}", value), "WriteJson");
            }
        }

        /// <summary>
        /// Tracks square-bracket depth so that commas inside generic arguments are ignored. For
        /// "List`1[[System.Int32, mscorlib]], mscorlib", the first comma sits at depth 2 and is
        /// skipped, and the "]]" brings depth back to 0. The index of the next comma is then
        /// returned. It returns -1 when there is no top-level comma.
        /// </summary>
        private static int IndexOfTopLevelSeparator(string s)
        {
            int depth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '[')
                {
                    depth++;
                }
                else if (c == ']')
                {
                    depth--;
                }
                else if (c == TypeSeparator && depth == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Setting CanRead to false stops Json.NET from calling ReadJson during deserialization.
        /// </summary>
        public override bool CanRead => false;
    }
}
