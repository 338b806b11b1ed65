/*
 * Writes DateTime values as JSON strings in a format fixed at construction; reading throws
 * NotSupportedException, so the converter only serializes.
 */
using System;
using Newtonsoft.Json;

namespace ZendeBex.NetUtilities.Convert
{
    public class DateTimeJsonConverter : JsonConverter
    {
        private string _format;
        public DateTimeJsonConverter(string format)
        {
            _format = format;
        }
        public override bool CanConvert(Type objectType)
        {
            return typeof(DateTime) == objectType;
        }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // ToString uses the current culture, so the same format can give different text on
            // different machines.
            writer.WriteValue(((DateTime)value).ToString(_format));
        }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
