/*
 * Converts objects to and from XML text with XmlSerializer, writing through a StringWriter whose
 * reported encoding is UTF-8.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace QUATETIA
{
    public static class Serializer
    {
        public static string Serialize(object value)
        {
            // Uses the runtime type, so a derived object is written with its own members; a null
            // value throws here.
            XmlSerializer xmlSerializer = new XmlSerializer(value.GetType());
            using (StringWriter stringWriter = new Utf8StringWriter())
            {
                xmlSerializer.Serialize(stringWriter, value);
                return stringWriter.ToString();
            }
        }

        public static T Deserialize<T>(string value)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (StringReader stringReader = new StringReader(value))
                return (T)xmlSerializer.Deserialize(stringReader);
        }

        public static T Deserialize<T>(Stream stream)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            // The stream is read but not disposed, so the caller keeps ownership of it.
            return (T)xmlSerializer.Deserialize(stream);
        }

        /// <summary>
        /// A plain StringWriter reports UTF-16, and XmlSerializer copies the writer's encoding into
        /// the XML declaration; overriding Encoding makes the declaration say utf-8.
        /// </summary>
        private class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get
                {
                    return Serializer.Utf8StringWriter._utf8Encoding;
                }
            }

            private static UTF8Encoding _utf8Encoding = new UTF8Encoding(false);
        }
    }
}
