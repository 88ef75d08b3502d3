/*
 * Gives the running program's version and stores XML files encrypted: writing serializes to XML
 * then encrypts, and reading decrypts then deserializes.
 */
using System.IO;
using System.Reflection;
using Alnefen.Networking.Crypt;
using SolmeRix.Serializers;

namespace Inwentaryzator.Common
{
    public static class CommonTools
    {
        /// <summary>
        /// Uses the executing assembly when there is no entry assembly; e.g. 1.14.701.900.
        /// </summary>
        public static string VersionEntryAssembly =>
            (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();

        /// <summary>
        /// Writes the data as XML, encrypted, to the file.
        /// </summary>
        public static void WriteDataToXmlSerializedCryptoSymmetricFile<T>(T data, string fileName, ICryptoSymmetric crypto)
        {
            File.WriteAllText(fileName, crypto.Encrypt(new XmlStringSerializer().serialize(data)));
        }

        /// <summary>
        /// A file is readable only when the writer's crypto matches CryptoRijndael with this iv and
        /// key.
        /// </summary>
        public static T ReadXmlSerializedCryptoSymmetricDataFromFile<T>(string fileName, string iv, string key)
        {
            var xml = new CryptoRijndael(iv, key).Decrypt(File.ReadAllText(fileName));
            return new XmlStringSerializer().deserialize<T>(xml);
        }
    }
}
