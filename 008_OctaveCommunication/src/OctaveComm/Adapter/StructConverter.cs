/*
 * Flattens an object's public instance fields into a dictionary from path to string, recursing
 * into fields whose type is not simple and joining names with dots. Fields named in the masked
 * list are skipped at every depth, so their values never appear in the output.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Octave.Communication.OctaveComm.Adapter
{
    public static class StructConverter
    {
        /// <summary>
        /// Matched against field names exactly and case-sensitively, at any nesting level.
        /// </summary>
        static string[] masked = new string[] { "CheckPassword" };

        public static IDictionary<string, string> ConvertToDictionary<T>(T structObject)
        {
            var result = new Dictionary<string, string>();
            ProcessStruct(structObject, "", result);
            return result;
        }

        private static bool IsMaskedField(string fieldName)
        {
            return Array.Exists(masked, name => name == fieldName);
        }

        private static void ProcessStruct<T>(T structObject, string basePath, IDictionary<string, string> result)
        {
            if (structObject == null)
                return;

            var type = structObject.GetType();
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);

            foreach (var field in fields)
            {
                // Skip masked fields
                if (IsMaskedField(field.Name))
                    continue;

                var value = field.GetValue(structObject);
                // e.g. a field Id inside a field Header gives the key "Header.Id"; top-level
                // fields have no prefix.
                var currentPath = string.IsNullOrEmpty(basePath) ? field.Name : basePath + "." + field.Name;

                if (IsSimpleType(field.FieldType))
                {
                    // A null simple value is kept as a key with a null value, while a null complex
                    // field adds no key at all.
                    result[currentPath] = value != null ? value.ToString() : null;
                }
                else if (value != null)
                {
                    ProcessStruct(value, currentPath, result);
                }
            }
        }

        private static bool IsSimpleType(Type type)
        {
            return type.IsPrimitive
                   || type.IsEnum
                   || type.Equals(typeof(string))
                   || type.Equals(typeof(decimal))
                   || type.Equals(typeof(DateTime))
                   || type.Equals(typeof(DateTimeOffset))
                   || type.Equals(typeof(TimeSpan))
                   || type.Equals(typeof(Guid));
        }

    }

}
