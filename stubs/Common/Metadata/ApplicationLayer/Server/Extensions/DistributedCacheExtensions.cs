// Stand-in for the maker's shared framework (PrilaDex.Common.Metadata.ApplicationLayer.Server.Extensions):
// objects kept in the distributed cache as XML.
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Extensions.Caching.Distributed;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Extensions
{
    /// <summary>
    /// Keeps objects in the distributed cache as their XML (UTF-8 bytes).
    /// </summary>
    public static class DistributedCacheExtensions
    {
        /// <summary>The object kept under the key, or null when the cache has none.</summary>
        public static T GetFromXml<T>(this IDistributedCache cache, string key) where T : class
        {
            byte[] data = cache.Get(key);
            if (data == null)
            {
                return null;
            }
            using (var reader = new StringReader(Encoding.UTF8.GetString(data)))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static void SetAsXml<T>(this IDistributedCache cache, string key, T value, DistributedCacheEntryOptions options)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                cache.Set(key, Encoding.UTF8.GetBytes(writer.ToString()), options);
            }
        }
    }
}
