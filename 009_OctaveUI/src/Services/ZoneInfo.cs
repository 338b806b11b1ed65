/*
 * Describes zones that XmlSerializer reads from an XML resource embedded in the assembly; each
 * ZoneInfo child of the ZoneInfoList root becomes one entry in Zones.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Collections.Generic;

namespace Octave.UI.Services
{
    public class ZoneInfo
    {
        [XmlElement("Index")]
        public int Index { get; set; }

        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Nullable, so a zone without an Offset element keeps null; values must fit the signed
        /// byte range -128 to 127.
        /// </summary>
        [XmlElement("Offset")]
        public sbyte? Offset { get; set; }
    }

    [XmlRoot("ZoneInfoList")]
    public class ZoneInfoList
    {
       /// <summary>
       /// Returns null when no embedded resource has this exact name; deserialization errors are
       /// not caught.
       /// </summary>
       public static ZoneInfoList? LoadZoneInfoListFromResource(string resourceName)
    {
        var assembly = Assembly.GetExecutingAssembly();
        var resources = assembly.GetManifestResourceNames();

        using (Stream? stream = assembly.GetManifestResourceStream(resourceName))
        {
            if (stream != null)
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ZoneInfoList));
                    return (ZoneInfoList)serializer.Deserialize(reader);
                }
            }
        }

        return null;
    }

        [XmlElement("ZoneInfo")]
        public List<ZoneInfo> Zones { get; set; } = new List<ZoneInfo>();

        
    }
}
