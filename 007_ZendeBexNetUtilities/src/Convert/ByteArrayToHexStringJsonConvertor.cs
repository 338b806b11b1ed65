namespace ZendeBex.NetUtilities.Convert
{
    using System;

    using Newtonsoft.Json;

    /// <summary>
    /// Use Newtonsoft' <see cref="JsonConverter"/> base-class to convert <see cref="byte"/> arrays to their hex string representation.
    /// </summary>
    /// <remarks>
    /// Apply to an object containing a <see cref="byte"/> array with this methodology: ([JsonConverter(typeof(ByteArrayToHexStringJsonConvertor))] byte[] myPropertyOfTypeByteArray)
    /// </remarks>
    public class ByteArrayToHexStringJsonConvertor : JsonConverter
    {
        /// <summary>
        /// Convert the returns True if object is type of <see cref="byte"/> array.
        /// </summary>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <returns>
        /// the result of operation
        /// </returns>
        public override bool CanConvert(Type objectType)
        {
            // Only the exact type byte[] matches, not other byte collections.
            return objectType == typeof(byte[]);
        }

        /// <summary>
        /// Read the json.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="objectType">
        /// The object type.
        /// </param>
        /// <param name="existingValue">
        /// The existing value.
        /// </param>
        /// <param name="serializer">
        /// The serializer.
        /// </param>
        /// <returns>
        /// the result of operation
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// Always; reading is not supported.
        /// </exception>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // One-way converter: it writes only, so deserializing a property that uses it throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Write the json.
        /// </summary>
        /// <param name="writer">
        /// The writer.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="serializer">
        /// The serializer.
        /// </param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // BitConverter gives upper-case pairs joined by dashes, so { 0x0A, 0xFF } becomes
            // "0A-FF" and then "0AFF".
            string hexString = BitConverter.ToString((byte[])value).Replace("-", "");
            // Written as raw text with quotes added by hand. The hex digits never need escaping,
            // so this stays valid JSON.
            writer.WriteRawValue($"\"{hexString}\"");
        }
    }
}
