/*
 * Holds the string table for one language and answers lookups by the MD5 hex of the source text.
 * The constructor creates the dictionary and the supported component types, then loads the table
 * for the player's language. ChangeLanguage reloads from Resources, and GetString falls back to
 * the key when nothing matches.
 */
namespace Localization
{
    using System;
    using System.Collections.Generic;
    using MyLife;
    using UnityEngine;

    public class LocalizationManager : Singleton<LocalizationManager>
    {
        private Dictionary<string, string> m_Dictionary;

        private SystemLanguage m_Language;
        
        public readonly List<Type> SupportTypes;

        public SystemLanguage Language { get { return m_Language; } }

        public SystemLanguage SystemLanguage { get { return PlayerGuid.Instance.Language; } }
        
        public int DictionaryCount { get { return m_Dictionary.Count; } }

        private LocalizationManager()
        {
            m_Dictionary = new Dictionary<string, string>();
            SupportTypes = new List<Type>()
            {
                typeof(UnityEngine.UI.Text), typeof(UnityEngine.UI.Image), typeof(UnityEngine.AudioSource)
            };
            
            // Must run after m_Dictionary is created, since LoadDictionary clears it.
            ChangeLanguage(PlayerGuid.Instance.Language);
        }

        public void ChangeLanguage(SystemLanguage language)
        {
            // Both Chinese variants share one table: ChineseSimplified loads
            // Resources/Localization/LocalizationDictionary_Chinese.
            if (language == SystemLanguage.ChineseSimplified)
            {
                language = SystemLanguage.Chinese;
            }

            m_Language = language;

            LoadDictionary("LocalizationDictionary_" + language);
        }
        
        public void LoadDictionary(string dictionaryAssetName)
        {
            TextAsset textAsset = Resources.Load<TextAsset>("Localization/" + dictionaryAssetName);
            // Cleared before the null check, so a missing or empty asset leaves no entries and
            // every lookup returns its key.
            m_Dictionary.Clear();
            if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
            {
                return;
            }

            var lines = textAsset.text.Split('\n');

            foreach (var line in lines)
            {
                var value = line.Split('=');

                // Lines without exactly one '=' are skipped, so a value containing '=' is dropped.
                // The first entry for a key wins, and a CRLF line's trailing '\r' is trimmed from
                // the value only.
                if (value.Length != 2)
                {
                    continue;
                }

                if (!m_Dictionary.ContainsKey(value[0]))
                {
                    m_Dictionary.Add(value[0], value[1].TrimEnd('\r'));
                }
            }
        }

        public string GetString(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }

            string value = null;

            if (!m_Dictionary.TryGetValue(MD5.Encrypt(key), out value))
            {
                return key;
            }

            return value;
        }
        
        public void LocalizationAll()
        {
            Localization[] localizations = MonoBehaviour.FindObjectsOfType<Localization>();
            foreach (var localization in localizations)
            {
                // Applies the player's stored language, not m_Language.
                localization.DoLocalization(SystemLanguage);
            }
        }
    }
}
