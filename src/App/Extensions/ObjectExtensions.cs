/*
 * Helpers that write any object as JSON or XML and check whether an index falls inside an array.
 */
using System;
using Newtonsoft.Json;
using System.IO;
using System.Xml.Serialization;

namespace Plugin.App.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// null gives an empty string rather than the JSON text null.
        /// </summary>
        public static string ToJson(this object source, Formatting formatting = Formatting.Indented) => 
            source == null 
                ? string.Empty 
                : JsonConvert.SerializeObject(source, formatting);

        public static string ToXML<T>(this T source) where T : class
        {
            // The serializer is built for the compile-time type T, so a derived instance is
            // written as T unless T declares it.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, source);
                return textWriter.ToString();
            }
        }
        /// <summary>
        /// Example: an int[3] with index 2 gives true and with index 3 gives false. A
        /// List&lt;int&gt; gives false because its base type is not Array.
        /// </summary>
        public static bool TryIsIndexValid(this object source, int index)
        {
            try
            {
                if (source == null)
                {
                    return false;
                }
                if (source.GetType().BaseType != typeof(Array))
                {
                    return false;
                }

                return ((Array)source).Length > index;
            }
            catch (Exception e)
            {
                // A failure is logged and reported as false, so callers never see an exception.
                PluginContext.Logger.Information(e, "При проверке доступности елемента в масиве по переданому индексу произошел сбой: {ExMessage}", e.Message);
                return false;
            }
        }
    }
}
