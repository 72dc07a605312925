/*
 * Builds the settings list and the share panel. Link runs after all parts exist and inserts
 * graveyard and leaderboard entries before Exit. It then attaches a Custom Localization to each
 * fixed label on the settings, share and main screens. Localize fills every label's terms by
 * switching LocalizationManager through each supported language, then restores the language that
 * was active.
 */
using Localization;
using MyLife;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneParts;

namespace Host
{
    // The settings panel and the share panel.
    public static class SettingsScene
    {
        public static void Build(Transform canvas)
        {
            var setting = SceneKit.Panel<SettingPanel>("SettingPanel", canvas);
            SceneKit.Label("Title", setting.transform, "设置");
            var content = Scroll(setting.transform);
            // Sound and LogEnable each carry an Icon image; the Sound label is skipped by Link's
            // localization.
            var sound = SceneKit.Button("Sound", content, "静音", setting.MuteToggle);
            SceneKit.Image("Icon", sound.transform);
            var log = SceneKit.Button("LogEnable", content, "日志", setting.LogEnable);
            SceneKit.Image("Icon", log.transform);
            SceneKit.Button("Share", content, "分享", setting.Share);
            SceneKit.Button("Language", content, "语言", setting.ChangeLanguage);
            SceneKit.Button("RemoveAds", content, "去除广告", setting.RemoveAds);
            SceneKit.Button("NewLife", content, "开始新人生", setting.StartNewLife);
            SceneKit.Button("Exit", content, "退出游戏", setting.ExitGame);
            Close(setting);

            var share = SceneKit.Panel<SharePanel>("SharePanel", canvas);
            SceneKit.Label("Title", share.transform, "分享");
            SceneKit.Button("WeiXin", share.transform, "微信好友", share.ShareToWeiXin);
            SceneKit.Button("WeiXinCircle", share.transform, "朋友圈", share.ShareToWeiXinCircle);
            Close(share);
        }

        // The graveyard and the leaderboards open from the settings list.
        public static void Link(Transform canvas)
        {
            // This path matches the Scroll View/Viewport/Content chain that Scroll builds.
            var content = canvas.Find("SettingPanel/Scroll View/Viewport/Content");
            var exit = content.Find("Exit");
            var tomb = Find<TombPanel>(canvas, "TombPanel");
            var rank = Find<Rank>(canvas, "Rank");
            // Both entries are inserted at Exit's current index, so the list ends NewLife, Tomb,
            // Rank, Exit.
            SceneKit.Button("Tomb", content, "墓地", tomb.ShowPanel).transform.SetSiblingIndex(exit.GetSiblingIndex());
            SceneKit.Button("Rank", content, "排行榜", rank.ShowPanel).transform.SetSiblingIndex(exit.GetSiblingIndex());

            // The fixed labels of the settings, share and main screens follow the language; the mute label and
            // the status button are written by the code.
            foreach (Transform row in content)
            {
                if (row.name != "Sound")
                {
                    // Every row other than Sound must have a "Text" child, which SceneKit.Button
                    // provides.
                    Localize(row.Find("Text"));
                }
            }
            foreach (string path in new[] { "SettingPanel/Title", "SettingPanel/Close/Text", "SharePanel/Title",
                "SharePanel/WeiXin/Text", "SharePanel/WeiXinCircle/Text", "SharePanel/Close/Text",
                "PlayerInfo/Setting_Button/Text", "Function/Prison_Button/Text", "Function/Assets_Button/Text",
                "Function/Relationships_Button/Text", "Function/Activities_Button/Text", "Function/Age_Button/Text",
                "Function/Dead", "Property/Happiness/Text", "Property/Health/Text", "Property/IQ/Text",
                "Property/Looks/Text", "Property/EQ/Text", "Property/Moral/Text" })
            {
                // Each path must exist; "Function/Dead" is the label itself, not a button's Text.
                Localize(canvas.Find(path));
            }
        }

        // A Custom localization whose term for each supported language is the manager's translation of the source
        // text (the source text where the language has none); the manager is left on its language.
        private static void Localize(Transform label)
        {
            Text text = label.GetComponent<Text>();
            var localization = SceneKit.Add<Localization.Localization>(label.gameObject);
            localization.Target = text;
            localization.LocalizationType = LocalizationType.Custom;
            LocalizationManager manager = LocalizationManager.Instance;
            // Saved before the loop so the manager can be returned to this language afterwards.
            SystemLanguage current = manager.Language;
            foreach (SystemLanguage language in GlobalConfig<LocalizationSetting>.Instance.SupportLanguages)
            {
                manager.ChangeLanguage(language);
                // text.text still holds the source label here, so each term is looked up from the
                // same key; two supported languages give two terms.
                localization.Terms.Add(new Term(language, manager.GetString(text.text)));
            }
            manager.ChangeLanguage(current);
        }
    }
}
