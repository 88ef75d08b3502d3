using System;
using System.Text;

namespace Alnefen.Networking.Serializers
{
    /// <summary>
    /// The SolmeRix JSON serializer with its text carried as Base64.
    /// </summary>
    public class JsonSerializer : SolmeRix.Serializers.JsonSerializer
    {
        public string SerializeBase64(object obj)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(serialize(obj)));
        }

        public T DeserializeBase64<T>(string serialized)
        {
            return deserialize<T>(Encoding.UTF8.GetString(Convert.FromBase64String(serialized)));
        }
    }
}
