/*
 * Turns objects into JSON text and back through JsonConvert; networking code builds Base64 and
 * encrypted forms on these two methods.
 */
using Newtonsoft.Json;

namespace SolmeRix.Serializers
{
    /// <summary>
    /// Newtonsoft.Json with default settings.
    /// </summary>
    public class JsonSerializer : IObjectToStringSerializer
    {
        public string serialize(object objectToSerialize)
        {
            return JsonConvert.SerializeObject(objectToSerialize);
        }

        public T deserialize<T>(string serializedString)
        {
            // The JSON text "null" gives default(T), and text that is not valid JSON throws.
            return JsonConvert.DeserializeObject<T>(serializedString);
        }
    }
}
