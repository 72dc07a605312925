// Stand-in for Odin Serializer base classes: SerializedScriptableObject / SerializedMonoBehaviour over the engine's classes.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : ScriptableObject
    {
    }

    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
    }

    public struct ValueDropdownItem
    {
        public ValueDropdownItem(string text, object value)
        {
        }
    }
}

namespace Sirenix.Serialization
{
    // Named by a using alias only; nothing is called on it.
    public static class SerializationUtility
    {
    }
}
