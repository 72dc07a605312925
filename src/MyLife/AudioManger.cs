/*
 * Plays sound clips that are grouped by module type. AudioManager.Awake turns each configured
 * SoundGroup into a child SoundHelper object that holds the group's type and volume. The PlaySound
 * overloads find every group whose type matches and pass the clip to that group's helper. The
 * helper reuses an idle AudioSource or adds a new one. Clips requested by AudioEnum are loaded
 * through AudioAsset.AssetPath and cached in AudioClips by enum name, while ClickHandler plays a
 * UI sound on pointer clicks and SoundGroup forwards inspector volume edits to its helper.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;
using Sirenix.Serialization;
namespace MyLife
{
    public class ClickHandler : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
    {
        /// <summary>
        /// Stored as the enum member's name rather than the enum value; the dropdown offers every
        /// AudioEnum name.
        /// </summary>
        [ValueDropdown("GetListOfEnum")]
        public string Audio;
        public bool Feedback;
        public System.Collections.IEnumerable GetListOfEnum()
        {
            return System.Enum.GetNames(typeof(AudioEnum)).Select(s => new ValueDropdownItem(s, s));
        }

        public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (string.IsNullOrEmpty(Audio)) return;
            // Enum.Parse throws if the stored name does not match any AudioEnum member, so the
            // name must be kept in step with the enum.
            AudioManager.Instance().PlayUISound((AudioEnum)System.Enum.Parse(typeof(AudioEnum), Audio));
            if (Feedback)
            {
                Platform.ButtonFeedback();
            }
        }
    }
    public enum SoundModuleType
    {
        /// <summary>
        /// Members after DubbingSound take implicit consecutive values, so Effect is 2, SysteSound
        /// 3, UISound 4 and Max 5.
        /// </summary>
        BackgroundMusic = 0,
        DubbingSound = 1,
        Effect,
        SysteSound,
        UISound,

        Max,
    }
    [System.Serializable]
    public struct SoundGroup
    {
        [SerializeField]
        private SoundModuleType m_SoundModuleType;
        [SerializeField]
        [OnValueChanged("OnValueChanged")]
        [PropertyRange(0, 1)]
        private float m_Volume;
        /// <summary>
        /// Not serialized; it stays null until AudioManager.Awake assigns a helper, and until then
        /// volume edits only change m_Volume.
        /// </summary>
        private SoundHelper m_helper;
        public SoundModuleType SoundModuleType
        {
            get { return m_SoundModuleType; }
        }
        public float Volume
        {
            get { return m_Volume; }
        }
        public SoundHelper Helper
        {
            get { return m_helper; }
            set { m_helper = value; }
        }
        /// <summary>
        /// Called by the inspector when m_Volume changes, and pushes the new volume to every
        /// AudioSource the helper already owns.
        /// </summary>
        private void OnValueChanged(float value)
        {
            m_Volume = value;
            if (m_helper != null)
            {
                m_helper.OnVolumeValueChange(value);
            }
        }
    }
    public class SoundHelper : MonoBehaviour
    {
        private SoundModuleType m_SoundModuleType;
        /// <summary>
        /// Used as the starting volume for newly created sources; sources that are reused keep
        /// whatever volume they already had.
        /// </summary>
        private float m_Volume;
        [SerializeField]
        private List<AudioSource> m_AudioSourceList = new List<AudioSource>();

        public SoundModuleType SoundModuleType
        {
            get { return m_SoundModuleType; }
            set { m_SoundModuleType = value; }
        }

        public float Volume
        {
            get
            {
                return m_Volume;
            }
            set
            {
                m_Volume = value;
            }
        }
        void Start()
        {

        }
        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// Loads the clip from the Resources path AudioManager.AssetPath plus assetName, so "X"
        /// loads "Sound/X". If no clip is found, nothing plays.
        /// </summary>
        public void PlaySound(string assetName)
        {
            AudioClip clip = Resources.Load<AudioClip>(AudioManager.AssetPath + assetName);
            if (clip != null)
            {
                bool IsAddAudioSource = true;
                // Destroyed (null) entries are skipped but stay in the list, so they still count
                // toward the name of the next source.
                foreach (var audioSource in m_AudioSourceList)
                {
                    if (audioSource == null)
                    {
                        continue;
                    }
                    if (audioSource.isPlaying)
                    {
                        continue;
                    }
                    audioSource.clip = clip;
                    audioSource.Play();
                    IsAddAudioSource = false;
                    break;
                }
                if (IsAddAudioSource)
                {
                    // Names the new object after the module type and the list size plus one, so a
                    // UISound helper that already holds two sources creates "UISound3".
                    AudioSource newAudioSource = new GameObject(m_SoundModuleType.ToString() + (m_AudioSourceList.Count + 1)).AddComponent<AudioSource>();
                    if (newAudioSource != null)
                    {
                        // Parenting under the helper keeps every created source inside this
                        // group's hierarchy.
                        newAudioSource.transform.SetParent(transform);
                        newAudioSource.clip = clip;
                        newAudioSource.volume = m_Volume;
                        newAudioSource.Play();
                        m_AudioSourceList.Add(newAudioSource);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Does the same as the string overload, but takes an already loaded clip; a null clip
        /// plays nothing.
        /// </summary>
        public void PlaySound(AudioClip clip)
        {
            if (clip != null)
            {
                bool IsAddAudioSource = true;
                foreach (var audioSource in m_AudioSourceList)
                {
                    if (audioSource == null)
                    {
                        continue;
                    }
                    if (audioSource.isPlaying)
                    {
                        continue;
                    }
                    audioSource.clip = clip;
                    audioSource.Play();
                    IsAddAudioSource = false;
                    break;
                }
                if (IsAddAudioSource)
                {
                    AudioSource newAudioSource = new GameObject(m_SoundModuleType.ToString() + (m_AudioSourceList.Count + 1)).AddComponent<AudioSource>();
                    if (newAudioSource != null)
                    {
                        newAudioSource.transform.SetParent(transform);
                        newAudioSource.clip = clip;
                        newAudioSource.volume = m_Volume;
                        newAudioSource.Play();
                        m_AudioSourceList.Add(newAudioSource);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Stores the volume for future sources and applies it to every live source, whether or not
        /// it is playing.
        /// </summary>
        public void OnVolumeValueChange(float volume)
        {
            m_Volume = volume;
            foreach (var audioSource in m_AudioSourceList)
            {
                if (audioSource == null)
                {
                    continue;
                }
                audioSource.volume = volume;
            }
        }
    }
    public class AudioAsset
    {
        /// <summary>
        /// Indexed by the integer value of an AudioEnum in AudioManager.PlaySound, so the order of
        /// entries must match the enum's values.
        /// </summary>
        public static string[] AssetPath = new string[]{        
            string.Empty,
            "Sound/BabyLaugh",
            "Sound/cash_register_open_coins_cha_ching_01",
            "Sound/FutureSounds",
            "Sound/ItemPurchase",
            "Sound/Puzzle_Game_Accent_A_03",
            "Sound/Puzzle_Game_Item_Select_04",
            "Sound/Special",
            "Sound/下一年",
            "Sound/主菜单按钮",
            "Sound/书写声",
            "Sound/人群声",
            "Sound/对话框",
            "Sound/对话框从上",
            "Sound/对话框从中缩放",
            "Sound/扇耳光声",
            "Sound/打开地图声",
            "Sound/按钮按下弹起",
            "Sound/提示音",
            "Sound/敲鼓声",
            "Sound/显示界面",
            "Sound/汽车鸣笛声",
            "Sound/海浪声",
            "Sound/翻书声",
            "Sound/警告声",
            "Sound/轻按",
            "Sound/选项声1",
            "Sound/选项声2",
            "Sound/门铃声",
            "Sound/隐藏界面"};
    }

    public class AudioManager : MonoSingleton<AudioManager>
    {
        public static readonly string AssetPath = "Sound/";

        /// <summary>
        /// Caches clips by AudioEnum name, so each clip is loaded from Resources at most once. A
        /// failed load is cached too.
        /// </summary>
        public Dictionary<string, AudioClip> AudioClips;

        [SerializeField]
        public SoundGroup[] SoundGroups;

        /// <summary>
        /// Creates one child helper object per SoundGroup and copies its type and volume. Because
        /// the array holds structs, assigning through SoundGroups[i] updates the stored element.
        /// PlaySound skips groups whose Helper is still null.
        /// </summary>
        private void Awake()
        {
            AudioClips = new Dictionary<string, AudioClip>();
            for (int i = 0; i < SoundGroups.Length; i++)
            {
                SoundGroups[i].Helper = new GameObject(SoundGroups[i].SoundModuleType.ToString()).AddComponent<SoundHelper>();
                SoundGroups[i].Helper.transform.SetParent(transform);
                SoundGroups[i].Helper.SoundModuleType = SoundGroups[i].SoundModuleType;
                SoundGroups[i].Helper.Volume = SoundGroups[i].Volume;
            }
        }
        [Button("播放声音", ButtonSizes.Medium)]
        public void PlaySound(SoundModuleType soundGroupName, string assetName)
        {
            // Every group with a matching type plays the clip, so two groups that share a type
            // each play it once.
            for (int i = 0; i < SoundGroups.Length; i++)
            {
                if (SoundGroups[i].SoundModuleType.Equals(soundGroupName) && SoundGroups[i].Helper != null)
                {
                    SoundGroups[i].Helper.PlaySound(assetName);
                }
            }
        }
        [Button("播放声音", ButtonSizes.Medium)]
        public void PlaySound(SoundModuleType soundGroupName, AudioEnum audioEnum)
        {
            // AudioEnum.None returns before any lookup, so its entry in AudioAsset.AssetPath is
            // never loaded.
            if (audioEnum == AudioEnum.None) return;
            for (int i = 0; i < SoundGroups.Length; i++)
            {
                if (SoundGroups[i].SoundModuleType.Equals(soundGroupName) && SoundGroups[i].Helper != null)
                {
                    AudioClip clip = null;
                    string key = audioEnum.ToString();
                    // The clip is loaded on the first request only. A null result from
                    // Resources.Load is stored as well, and the helper ignores null clips.
                    if (AudioClips.ContainsKey(key))
                    {
                        clip = AudioClips[key];
                    }
                    else
                    {
                        clip = Resources.Load<AudioClip>(AudioAsset.AssetPath[(int)audioEnum]);
                        AudioClips.Add(key, clip);
                    }
                    SoundGroups[i].Helper.PlaySound(clip);
                }
            }
        }
        /// <summary>
        /// Routes the sound to the UISound group or groups. PlaySound also checks for None, so the
        /// early return only skips that call.
        /// </summary>
        public void PlayUISound(AudioEnum audioEnum)
        {
            if (audioEnum == AudioEnum.None)
            {
                return;
            }
            PlaySound(SoundModuleType.UISound, audioEnum);
        }
    }
}
