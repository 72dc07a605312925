#region Header
/**
 * JsonWriter.cs
 *   Stream-like access to JSON text.
 **/
#endregion


using System.IO;

namespace LitJson
{
    /// <summary>
    /// Creates an empty wrapper so readers can fill values without knowing the concrete type.
    /// </summary>
    public delegate IJsonWrapper WrapperFactory();
}
