// Stand-in for the program's cloud interfaces (Lorvomex.Business.Cloud.Interfaces.Helpers): reads
// and writes objects as XML with XmlSerializer.
using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Lorvomex.Business.Cloud.Interfaces.Helpers
{
    public static class XmlSerializationHelper
    {
        /// <summary>
        /// Reads the element as a T; false (and the default of T) when its root or content doesn't
        /// fit T.
        /// </summary>
        public static bool TryDeserialize<T>(XElement element, out T value)
        {
            value = default(T);
            if (element == null)
            {
                return false;
            }

            var serializer = new XmlSerializer(typeof(T));
            using (var reader = element.CreateReader())
            {
                if (!serializer.CanDeserialize(reader))
                {
                    return false;
                }
                try
                {
                    value = (T)serializer.Deserialize(reader);
                    return true;
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes the object as an XML document.
        /// </summary>
        public static Task<XDocument> SerializeToXDocumentAsync<T>(T value)
        {
            var document = new XDocument();
            using (var writer = document.CreateWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
            }
            return Task.FromResult(document);
        }
    }
}
