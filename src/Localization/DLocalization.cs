/*
 * Enumerations choosing the localization source and the kind of asset translated.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    public enum LocalizationType
    {
        Dictionary,
        Custom,
        None,
    }

    public enum TranslationType
    {
        Text,
        Sprite,
        AudioClip,
    }
}
