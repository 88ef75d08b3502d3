/*
 * XML implementation of the string serializer, internal to the assembly.
 */
namespace SolmeRix.Serializers
{
    class XmlStringSerializer : IObjectToStringSerializer
    {
        public string serialize(object objectToSerialize)
        {
            // Uses the runtime type, so the root element follows the object's own class; a null
            // object throws on GetType. StringWriter produces a utf-16 declaration.
            System.Xml.Serialization.XmlSerializer xml = new System.Xml.Serialization.XmlSerializer(objectToSerialize.GetType());

            using (System.IO.StringWriter writer = new System.IO.StringWriter())
            {
                xml.Serialize(writer, objectToSerialize);
                return writer.ToString();
            }
        }

        public T deserialize<T>(string serializedString)
        {
            T retObj;
            // The text must match T's XmlSerializer layout; otherwise Deserialize throws
            // InvalidOperationException.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

            using (System.IO.StringReader stringReader = new System.IO.StringReader(serializedString))
            {
                retObj = (T)serializer.Deserialize(stringReader);
            }

            return retObj;
        }
    }
}
