// Stand-in for the LitJson fork's value types that src/LitJson names (JsonData, JsonWriter, IJsonWrapper); the mapping itself is JsonMapper's.
namespace LitJson
{
    public interface IJsonWrapper
    {
    }

    public class JsonData : IJsonWrapper
    {
    }

    public class JsonWriter
    {
    }
}
