using UnityEngine;

namespace Localization
{
    /// <summary>
    /// One translation of a Localization component: a string, Sprite or AudioClip for a language.
    /// </summary>
    public class Term
    {
        public SystemLanguage Language;
        public object Value;
        public TranslationType Type;
        public string Description;

        public Term(SystemLanguage language, object value)
        {
            Language = language;
            Value = value;
        }
    }
}
