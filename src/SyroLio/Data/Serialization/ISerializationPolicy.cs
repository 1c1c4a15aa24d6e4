namespace SyroLio.Data.Serialization
{
    /// <summary>A text format that configs are saved and loaded in.</summary>
    public interface ISerializationPolicy
    {
        string Serialize<T>(T value);

        T Deserialize<T>(string text);
    }
}
