/*
 * Defines the project-wide localization settings asset and a hashing helper that keys dictionary
 * entries. LocalizationSetting keeps a fixed table of Language rows, each pairing a description, a
 * SystemLanguage and a short code, and rebuilds it on enable when absent. Its SupportLanguages
 * list is what Localization components filter their terms against. MD5.Encrypt turns any string
 * into the lowercase hex digest that LocalizationManager looks up.
 */
namespace Localization
{
    using System;
    using System.Security.Cryptography;
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;
    using Sirenix.OdinInspector;
    using Sirenix.Serialization;
    using Sirenix.Utilities;
    /// <summary>
    /// One row of the language table; the three fields are drawn side by side in the inspector.
    /// </summary>
    [Serializable]
    public class Language
    {
        [HorizontalGroup("Split"), HideLabel] public string Description;
        [HorizontalGroup("Split"), HideLabel] public SystemLanguage SystemLanguage;
        [HorizontalGroup("Split"), HideLabel] public string Code;

        public Language(string description, SystemLanguage systemLanguage, string code)
        {
            Description = description;
            SystemLanguage = systemLanguage;
            Code = code;
        }
    }

    public class LocalizationSetting : GlobalConfig<LocalizationSetting>
    {
        /// <summary>
        /// Read-only in the inspector with add, remove and dragging hidden, so the shown code
        /// changes it only through BuildDefaultLanguage.
        /// </summary>
        [ReadOnly, ListDrawerSettings(HideAddButton = true, HideRemoveButton = true, DraggableItems = false)]
        List<Language> m_LanguageList;
        
        [FolderPath]
        public string LocalizationDictionaryFolderPath;

        public int LanguageCount { get { return m_LanguageList.Count; } }
        
        /// <summary>
        /// Languages whose terms survive Localization.OnEnable; an empty list strips every term.
        /// </summary>
        public List<SystemLanguage> SupportLanguages = new List<SystemLanguage>();

        void OnEnable()
        {
            // Fills a default folder under the project's data path only when the path is unset, so
            // an edited path is kept.
            if (string.IsNullOrEmpty(LocalizationDictionaryFolderPath))
            {
                LocalizationDictionaryFolderPath = Application.dataPath + "\\LocalizationDictionary\\";
            }

            // Rebuilds the table only when it is null; an existing list, even an empty one, is
            // left as is.
            if (m_LanguageList == null)
            {
                BuildDefaultLanguage();
            }
        }

        [Button(ButtonSizes.Large)]
        public void BuildDefaultLanguage()
        {
            // Replaces the whole list with 42 fixed entries. Chinese and ChineseSimplified share
            // the code zh-CN, and Unknown maps to auto.
            m_LanguageList = new List<Language>()
            {
                new Language("自动检测", SystemLanguage.Unknown, "auto"),
                new Language("南非荷兰语", SystemLanguage.Afrikaans, "af"),
                new Language("阿拉伯", SystemLanguage.Arabic, "ar"),
                new Language("巴斯克", SystemLanguage.Basque, "eu"),
                new Language("白俄罗斯", SystemLanguage.Belarusian, "be"),
                new Language("保加利亚语", SystemLanguage.Bulgarian, "bg"),
                new Language("加泰罗尼亚", SystemLanguage.Catalan, "ca"),
                new Language("中文", SystemLanguage.Chinese, "zh-CN"),
                new Language("简体中文", SystemLanguage.ChineseSimplified, "zh-CN"),
                new Language("繁体中文", SystemLanguage.ChineseTraditional, "zh-TW"),
                new Language("塞尔维亚 - 克罗地亚语", SystemLanguage.SerboCroatian, "hr"),
                new Language("捷克", SystemLanguage.Czech, "cs"),
                new Language("丹麦", SystemLanguage.Danish, "da"),
                new Language("荷兰人", SystemLanguage.Dutch, "nl"),
                new Language("英语", SystemLanguage.English, "en"),
                new Language("爱沙尼亚语", SystemLanguage.Estonian, "et"),
                new Language("芬兰", SystemLanguage.Finnish, "fi"),
                new Language("法国", SystemLanguage.French, "fr"),
                new Language("德语", SystemLanguage.German, "de"),
                new Language("希腊语", SystemLanguage.Greek, "el"),
                new Language("希伯来语", SystemLanguage.Hebrew, "iw"),
                new Language("匈牙利", SystemLanguage.Hungarian, "hu"),
                new Language("冰岛的", SystemLanguage.Icelandic, "is"),
                new Language("印度尼西亚", SystemLanguage.Indonesian, "id"),
                new Language("意大利", SystemLanguage.Italian, "it"),
                new Language("日本", SystemLanguage.Japanese, "ja"),
                new Language("韩语", SystemLanguage.Korean, "ko"),
                new Language("拉脱维亚", SystemLanguage.Latvian, "lv"),
                new Language("立陶宛", SystemLanguage.Lithuanian, "lt"),
                new Language("挪威", SystemLanguage.Norwegian, "no"),
                new Language("波兰", SystemLanguage.Polish, "pl"),
                new Language("葡萄牙语", SystemLanguage.Portuguese, "pt"),
                new Language("罗马尼亚", SystemLanguage.Romanian, "ro"),
                new Language("俄语", SystemLanguage.Russian, "ru"),
                new Language("斯洛伐克", SystemLanguage.Slovak, "sk"),
                new Language("斯洛文尼亚", SystemLanguage.Slovenian, "sl"),
                new Language("西班牙语", SystemLanguage.Spanish, "es"), 
                new Language("瑞典", SystemLanguage.Swedish, "sv"),
                new Language("泰语", SystemLanguage.Thai, "th"),
                new Language("土耳其", SystemLanguage.Turkish, "tr"),
                new Language("乌克兰", SystemLanguage.Ukrainian, "uk"),
                new Language("越南", SystemLanguage.Vietnamese, "vi"),
            };
        }
    }

    public static class MD5
    {
        /// <summary>
        /// One shared hasher created in the static constructor and reused by every call.
        /// </summary>
        private static readonly System.Security.Cryptography.MD5 Md5;

        static MD5()
        {
            if (Md5 == null)
            {
                Md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            }
        }

        public static string Encrypt(string content)
        {
            // Hashes the UTF-8 bytes into 16 bytes. BitConverter gives pairs like AB-01-..., which
            // become ab01... once dashes are removed and the case lowered, always 32 hex
            // characters. A null content throws in GetBytes, and GetString filters null and empty
            // keys before calling.
            var hash = Md5.ComputeHash(Encoding.UTF8.GetBytes(content));

            return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
        }
    }
}
