/*
 * JSON helpers over Newtonsoft: one flattens a sequence of objects into rows of bare values, the
 * others serialize any object as it is.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Linq;

namespace ZendeBex.CommonTools
{
    public static class NewtonsoftExtensions
    {
        public static string SerializeContent(this object obj, string dateFormat = CommonConsts.DateFormats.DEFAULT_DATE_FORMAT)
        {
            // obj must serialize to a JSON array; each element keeps its values without their
            // names, so [{"A":1,"B":"x"}] becomes [[1,"x"]].
            var bla = JArray.FromObject(obj)
                .Select(x => x.Values().ToList())
                .ToList();

            return JsonConvert.SerializeObject(
                bla,
                Formatting.None,
                new JsonSerializerSettings
                {
                    DateFormatString = dateFormat
                });
        }

        public static string ToJsonString(this FileSystemEventArgs eventArgs)
        {
            return JsonConvert.SerializeObject(eventArgs);
        }

        public static string ToJsonString(this object toSerialize)
        {
            return JsonConvert.SerializeObject(toSerialize);
        }
    }
}
