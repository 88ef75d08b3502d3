using Alnefen.Networking.Crypt;

namespace Alnefen.Networking.Serializers
{
    /// <summary>
    /// An object as JSON, encrypted with the default symmetric key.
    /// </summary>
    public static class CryptoSymetricJsonSerialized
    {
        public static string Serialize(object obj)
        {
            return new CryptoRijndael().Encrypt(new JsonSerializer().serialize(obj));
        }
    }
}
