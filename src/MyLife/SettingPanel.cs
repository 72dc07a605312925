/*
 * Drives the settings screen: the mute and log toggles, language cycling, sharing, exiting the
 * game and starting a new life. Awake caches the rows. Start syncs their icons with the logger
 * state and the saved mute flag. OnEnable hides the Share row on the Oppo and Vivo platforms.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MyLife
{
    public class SettingPanel : Panel
    {
        private ScrollRect m_ScrollRect;
        private Transform m_LogStatus;
        private Transform m_SoundMute;

        private bool m_IsStart;

        void Awake()
        {
            // Awake runs before OnEnable, so the scroll view is cached before OnEnable looks for
            // the Share row.
            base.Awake();
            m_ScrollRect = transform.Find("Scroll View").GetComponent<ScrollRect>();
            m_LogStatus = m_ScrollRect.content.transform.Find("LogEnable");
            m_SoundMute = m_ScrollRect.content.transform.Find("Sound");
        }

        void Start()
        {
            m_LogStatus.Find("Icon").GetComponent<Image>().enabled = Debug.unityLogger.logEnabled;
            if (Singleton<PlayerGuid>.Instance.IsMute)
                Mute();
        }

        void OnEnable()
        {
            if (AppConfigure.Platform == JalneRen.MarketsPlatform.Oppo
                || AppConfigure.Platform == JalneRen.MarketsPlatform.Vivo)
            {
                var child = m_ScrollRect.content.transform.Find("Share");
                if (child == null)
                    return;
                child.gameObject.SetActive(false);
            }
        }

        public void MuteToggle()
        {
            // AudioListener.pause holds the current state. Mute and CancelMute also store it in
            // PlayerGuid.IsMute, which Start reads to restore it.
            if (AudioListener.pause)
                CancelMute();
            else
                Mute();
        }

        public void Mute()
        {
            AudioListener.pause = true;
            Singleton<PlayerGuid>.Instance.IsMute = AudioListener.pause;
            m_SoundMute.Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Icon/静音");
            m_SoundMute.Find("Text").GetComponent<Text>().text = Localization.L.GetString("取消静音");
        }

        public void CancelMute()
        {
            AudioListener.pause = false;
            Singleton<PlayerGuid>.Instance.IsMute = AudioListener.pause;
            m_SoundMute.Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Icon/静音0");
            m_SoundMute.Find("Text").GetComponent<Text>().text = Localization.L.GetString("静音");
        }

        public void LogEnable()
        {
            AppConfigure.LogEnable();
            // Reads the logger state again after AppConfigure changes it, so the icon matches.
            m_LogStatus.Find("Icon").GetComponent<Image>().enabled = Debug.unityLogger.logEnabled;
        }

        public void RemoveAds()
        {
        }

        public void ExitGame()
        {
            MonoSingleton<GameCanvas>.Instance().Save();
            // Saves first so progress is kept on either exit path. Only AndroidOffical quits
            // through Application.Quit.
            if (AppConfigure.Platform != JalneRen.MarketsPlatform.AndroidOffical)
            {
                JalneRen.JalneRenManager.Instance.Exit();
            }
            else
            {
                Application.Quit();
            }
        }

        public void StartNewLife()
        {
            // The restart runs only on confirm: it shows BlinkCanvas, hides every panel and starts
            // a new life.
            MonoSingleton<Dialog>.Instance().ShowConfirmDialog(Localization.L.GetString("开始新人生"), "确定要开始新人生吗？",
                () =>
                {
                    MonoSingleton<GameCanvas>.Instance().BlinkCanvas.SetActive(true);
                    Panel.HideAllPanel();
                    MonoSingleton<EndMyLife>.Instance().NewLifeStart();
                }, null, "确定", "我再想想", null);
        }

        public void ChangeLanguage()
        {
            var languages = Sirenix.Utilities.GlobalConfig<Localization.LocalizationSetting>.Instance.SupportLanguages;
            // Steps to the next supported language and wraps around. With three languages, index 2
            // goes to 0. A saved language missing from the list gives IndexOf -1, which selects
            // index 0.
            Singleton<PlayerGuid>.Instance.Language = languages[(languages.IndexOf(Singleton<PlayerGuid>.Instance.Language) + 1) % languages.Count];
            Localization.LocalizationManager.Instance.ChangeLanguage(Singleton<PlayerGuid>.Instance.Language);
            Localization.LocalizationManager.Instance.LocalizationAll();
        }

        public void Share()
        {
            Singleton<Share.ShareManager>.Instance.ShareMarketingPic(global::Share.Platform.WEIXIN_CIRCLE);
        }
    }
}
