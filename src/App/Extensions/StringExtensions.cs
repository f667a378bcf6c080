/*
 * Turns XML or JSON text back into objects of a given class type.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Plugin.App.Extensions
{
    public static class StringExtensions
    {
        public static T GetObjectFromXML<T>(this string source) where T : class
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (TextReader reader = new StringReader(source))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // Ignoring DTDs and having no resolver means DOCTYPE declarations and external
                // entities in the input are not processed.
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;

                using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                {
                    return (T)serializer.Deserialize(xmlReader);
                }
            }
        }
        /// <summary>
        /// Default Newtonsoft settings are used here, not the cache's settings.
        /// </summary>
        public static T GetObjectFromJson<T>(this string source) where T : class 
            => JsonConvert.DeserializeObject<T>(source);
    }
}
