/*
 * SaveAssets has an empty body, so calling it has no effect.
 */
using UnityEngine;

namespace MyLife
{
    public static class RuntimeAssetDatabase
    {
        public static void SaveAssets ()
        {

        }
    }
}
