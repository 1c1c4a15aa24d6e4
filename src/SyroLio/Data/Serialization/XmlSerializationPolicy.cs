/*
 * Saves and loads configs as indented XML text with the XmlSerializer for T, building a new
 * serializer on every call.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SyroLio.Data.Serialization
{
    public sealed class XmlSerializationPolicy : ISerializationPolicy
    {
        public string Serialize<T>(T value)
        {
            // No declaration: the text is not UTF-16 once it is in a file.
            using var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
            }

            // The writer is disposed first, so all of its output is flushed into the StringWriter
            // before the text is read.
            return text.ToString();
        }

        public T Deserialize<T>(string text)
        {
            using var reader = new StringReader(text);
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
