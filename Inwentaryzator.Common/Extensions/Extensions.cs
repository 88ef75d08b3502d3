/*
 * String and number helpers, plus a round trip of objects through XML, GZip and Base64. Data
 * written by SerializeAndCompresZip reads back with DecompresZipAndDeserialize of the same T.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml.Serialization;

namespace Inwentaryzator.Common.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// True for null, empty and whitespace-only text such as "  ".
        /// </summary>
        public static bool IsNullEmptyWhite(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static string ToStringAsCurrencyFormat(this double value)
        {
            return SolmeRix.Extensions.Extensions.ToStringAsCurrencyFormat(value);
        }

        /// <summary>
        /// The object as XML, compressed and carried as Base64.
        /// </summary>
        public static string SerializeAndCompresZip<T>(this T data)
        {
            using (var output = new MemoryStream())
            {
                using (var zip = new GZipStream(output, CompressionMode.Compress))
                using (var writer = new StreamWriter(zip, Encoding.UTF8))
                {
                    // XmlSerializer works from the static type T, so the reader must ask for the
                    // same type.
                    new XmlSerializer(typeof(T)).Serialize(writer, data);
                }
                // ToArray runs after the inner usings close, so GZip has written its last block;
                // MemoryStream still allows ToArray once closed.
                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static T DecompresZipAndDeserialize<T>(this string compressed)
        {
            using (var input = new MemoryStream(Convert.FromBase64String(compressed)))
            using (var zip = new GZipStream(input, CompressionMode.Decompress))
            using (var reader = new StreamReader(zip, Encoding.UTF8))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
