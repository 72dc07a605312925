/*
 * Puts a per-language value into one Text, Image or AudioSource component and offers a global
 * string lookup. Each Localization component keeps Terms keyed by SystemLanguage. On enable it
 * trims them to the languages in LocalizationSetting, and on Start it applies the term for the
 * player's language. Inspector callbacks copy the chosen Target's kind and the shared Description
 * onto every term. L forwards string lookups to LocalizationManager.
 */
namespace Localization
{
    using Sirenix.OdinInspector;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;
    using MyLife;
    using Sirenix.Serialization;
    using Sirenix.Utilities;
    
    public class Localization : SerializedMonoBehaviour
    {
        [OnValueChanged("OnTargetChanged")]
        [ValueDropdown("GetComponentsList")]
        public Component Target;

        [EnumToggleButtons]
        public LocalizationType LocalizationType;

        [ShowIf("LocalizationType", LocalizationType.Custom)]
        public List<Term> Terms = new List<Term>();

        [FoldoutGroup("Description")]
        [MultiLineProperty(3), HideLabel]
        [OnValueChanged("OnDescriptionChanged")]
        public string Description;

        void Start()
        {
            // Uses the player's stored language unmapped, so a term must match that exact value; a
            // ChineseSimplified player does not match a Chinese term here, unlike the mapping in
            // ChangeLanguage.
            DoLocalization(LocalizationManager.Instance.SystemLanguage);
        }

        void OnEnable()
        {
            // Rebuilds Terms in SupportLanguages order, keeping only the first term for each
            // supported language. E.g. terms [French, English, English] with SupportLanguages
            // [English, Chinese] become [English].
            List<Term> termList = new List<Term>();
            foreach (var supportLanguage in GlobalConfig<LocalizationSetting>.Instance.SupportLanguages)
            {
                Term term = Terms.Find(term1 => term1.Language == supportLanguage);

                if (term != null)
                {
                    termList.Add(term);
                }
            }

            Terms = termList;
        }

        public void DoLocalization(SystemLanguage language)
        {
            if (LocalizationType == LocalizationType.None)
            {
                return;
            }
            
            if (LocalizationType == LocalizationType.Custom)
            {
                // No matching term leaves the component unchanged.
                Term term = Terms.Find(term1 => term1.Language == language);

                if (term != null)
                {
                    // Types are compared exactly, so a subclass of Text, Image or AudioSource
                    // falls through every branch, and a value of the wrong asset type fails the
                    // as-cast and is skipped.
                    Type type = Target.GetType();
                    if (type == typeof (Text))
                    {
                        Text target = Target as Text;
                        string value = term.Value as string;
                        if (target != null && value != null)
                        {
                            target.text = value;
                        }
                    }
                    else if (type == typeof(Image))
                    {
                        Image target = Target as Image;
                        Sprite value = term.Value as Sprite;
                        if (target != null && value != null)
                        {
                            target.sprite = value;
                        }
                    }
                    else if (type == typeof (AudioSource))
                    {
                        AudioSource target = Target as AudioSource;
                        AudioClip value = term.Value as AudioClip;
                        if (target != null && value != null)
                        {
                            target.clip = value;
                        }
                    }
                }
            }
        }

        public IEnumerable GetComponentsList()
        {
            // Only components whose exact type is in SupportTypes are offered, labelled with their
            // full type name.
            List<Component> components = GetComponents<Component>().ToList();

            return components.FindAll(component => LocalizationManager.Instance.SupportTypes.Contains(component.GetType())).Select(
                component => new ValueDropdownItem(component.GetType().ToString(), component));
        }
        
        public void OnTargetChanged()
        {
            // Defaults to Text, so a target of any other type leaves every term typed as Text.
            TranslationType type = TranslationType.Text;

            Type t = Target.GetType();

            if (t == typeof (Text))
            {
                type = TranslationType.Text;
            }
            else if (t == typeof(Image))
            {
                type = TranslationType.Sprite;
            }
            else if (t == typeof(AudioSource))
            {
                type = TranslationType.AudioClip;
            }

            foreach (var term in Terms)
            {
                term.Type = type;
            }
        }

        public void CustomAddFunction()
        {
            // A new term starts in the device language with no value.
            Terms.Add(new Term(Application.systemLanguage, null));
        }

        public void OnDescriptionChanged()
        {
            foreach (var term in Terms)
            {
                term.Description = Description;
            }
        }
    }

    public static class L
    {
        public static System.Func<string, string> GetString;

        /// <summary>
        /// Binds on first use of L, which also creates the LocalizationManager instance; the field
        /// stays reassignable.
        /// </summary>
        static L()
        {
            GetString = LocalizationManager.Instance.GetString;
        }
    }
}
