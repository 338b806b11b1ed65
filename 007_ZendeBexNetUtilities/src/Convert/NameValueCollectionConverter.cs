/*
 * Serializes a NameValueCollection to a flat JSON object of string properties and reads one back.
 * Json.NET picks this converter only for the exact NameValueCollection type. If the value is
 * anything else, WriteJson writes nothing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Specialized;


namespace ZendeBex.NetUtilities.Convert
{

    public class NameValueCollectionConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var collection = value as NameValueCollection;
            if (collection == null) return;

            writer.WriteStartObject();
            // AllKeys yields each key once, and Get joins all values stored under that key with
            // commas. A key holding "a" and "b" is therefore written as "a,b".
            foreach (var key in collection.AllKeys)
            {
                writer.WritePropertyName(key);
                writer.WriteValue(collection.Get(key));
            }

            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var collection = new NameValueCollection();
            var currentKey = "";

            while (reader.Read())
            {
                if (reader.TokenType == JsonToken.StartObject)
                {
                    collection = new NameValueCollection();
                }

                // Reading stops at the first end-of-object token, and the collection built so far
                // is returned.
                if (reader.TokenType == JsonToken.EndObject)
                {
                    return collection;
                }

                if (reader.TokenType == JsonToken.PropertyName)
                {
                    currentKey = reader.Value.ToString();
                }

                // Only string tokens are stored, so numbers, booleans and nulls are skipped. Add
                // appends, so a repeated property name keeps every value under one key.
                if (reader.TokenType == JsonToken.String)
                {
                    collection.Add(currentKey, reader.Value.ToString());
                }
            }
            return collection;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(NameValueCollection);
        }
    }
}
