/*
 * The generic method ignores its argument and always returns null.
 */
using UnityEngine;

namespace MyLife
{
    public static class CustomAdd
    {
        public static T AddScriptableObject<T> (UnityEngine.Object assetObj) where T : ScriptableObject
        {
            return null;
        }
    }
}
