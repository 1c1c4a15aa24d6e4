using System.IO;
using System.Xml.Serialization;

namespace SyroLio.Data.Serialization
{
    public sealed class XmlSerializationPolicy : ISerializationPolicy
    {
        public string Serialize<T>(T value)
        {
            using var writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, value);
            return writer.ToString();
        }

        public T Deserialize<T>(string text)
        {
            using var reader = new StringReader(text);
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
