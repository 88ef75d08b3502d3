/*
 * Round-trips objects to strings; deserialize needs the target type.
 */
namespace SolmeRix.Serializers
{
    public interface IObjectToStringSerializer
    {
        string serialize(object objectToSerialize);

        T deserialize<T>(string serializedString);
    }
}
