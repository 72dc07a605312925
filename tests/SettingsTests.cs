/*
 * Checks the 设置 menu and what outlives a relaunch: mute, the log switch, saving on exit, new
 * lives, language, sharing, and the ads that new lives and the cinema log. Harness.Restart stands
 * for a relaunch on the same save folder. The Logs string is where ad and share calls are looked
 * for. NewLife clicks 设置, 开始新人生 and 确定 in turn.
 */
using System.IO;
using System.Text.RegularExpressions;
using MyLife;
using Application = UnityEngine.Application;
using AudioListener = UnityEngine.AudioListener;
using Debug = UnityEngine.Debug;
using EngineLoop = UnityEngine.EngineLoop;
using SystemLanguage = UnityEngine.SystemLanguage;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    // The settings list, the share panel, the language switch and the ads that new lives and the cinema show.
    public class SettingsTests
    {
        private static void NewLife()
        {
            Click("设置");
            Click("开始新人生");
            Click("确定");
        }

        [Fact]
        public void MuteIsKeptAcrossLaunchesAndUnmutes()
        {
            NewGame();
            Click("设置");
            Click("静音");
            Assert.True(AudioListener.pause);
            Restart();
            // pause is cleared by hand after Restart, so finding it true again on opening 设置 shows
            // that the saved mute was applied.
            AudioListener.pause = false;
            Click("设置");
            Assert.True(AudioListener.pause);
            Click("取消静音");
            Assert.False(AudioListener.pause);
            Assert.True(Has("静音"));
            Restart();
            // After unmuting, PlayerGuid reports IsMute false on the next launch.
            Assert.False(PlayerGuid.Instance.IsMute);
        }

        [Fact]
        public void LogSwitchOffThenOnWritesErrorsIntoTheHistory()
        {
            NewGame();
            Click("设置");
            // The finally turns logging back on through both the button and the logger, so later
            // tests still see logged errors.
            try
            {
                Click("日志");
                Assert.False(Debug.unityLogger.logEnabled);
                // An error logged while logging is off must not reach the history; one logged
                // after switching back on must.
                Debug.LogError("第一个错误");
                Click("日志");
                Debug.LogError("第二个错误");
                Assert.DoesNotContain("第一个错误", Screen);
                Assert.Contains("第二个错误", Screen);
            }
            finally
            {
                Click("日志");
                Debug.unityLogger.logEnabled = true;
            }
        }

        [Fact]
        public void ExitSavesThenQuitsAndTheLifeResumes()
        {
            NewGame();
            Age(3);
            string name = Me.Name;
            Click("设置");
            Click("退出游戏");
            // Exiting marks the application as quitting and writes UserInfo.json into the save
            // folder, which Restart then loads back.
            Assert.True(Application.IsQuitting);
            Assert.True(File.Exists(Path.Combine(DataPath, "UserInfo.json")));
            Restart();
            Assert.Equal(name, Me.Name);
            Assert.Equal(3, Me.Age);
            Assert.Contains("年龄：3岁", Screen);
        }

        [Fact]
        public void NewLifeAsksFirstAndStartsAgainOnlyWhenConfirmed()
        {
            NewGame();
            Age(3);
            Person before = Me;
            Click("设置");
            Click("开始新人生");
            Click("我再想想");
            // 我再想想 cancels, so Me is the same object and is still 3.
            Assert.Same(before, Me);
            Assert.Equal(3, Me.Age);
            NewLife();
            Assert.NotSame(before, Me);
            Assert.Equal(0, Me.Age);
            Assert.DoesNotContain("年龄：3岁", Screen);
            // After one confirmed new life RebornCount is 2, so the first life counts as one.
            Assert.Equal(2, PlayerGuid.Instance.RebornCount);
        }

        [Fact]
        public void LanguageSwitchesToTheNextSupportedOneAndBackAndIsKept()
        {
            NewGame();
            Click("设置");
            Click("语言");
            Assert.Equal(SystemLanguage.English, PlayerGuid.Instance.Language);
            Assert.True(Has("Next year") && Has("Exit game") && Has("Settings"));
            // The language choice survives Restart, and switching again returns to Chinese with
            // the mute label following the mute state.
            Click("静音");
            Assert.True(Has("Unmute"));
            Restart();
            Assert.True(Has("Next year"));
            Click("Settings");
            Click("Language");
            Assert.True(Has("下一年") && Has("退出游戏"));
            Click("Unmute");
            Assert.True(Has("静音"));
        }

        [Fact]
        public void ShareWritesThePictureAndSendsItToWeChatAndMoments()
        {
            NewGame();
            Logs = string.Empty;
            Click("设置");
            Click("分享");
            Assert.Contains("WEIXIN_CIRCLE分享成功", Logs);
            Assert.True(File.Exists(Path.Combine(DataPath, "MarketingPic.png")));
            // At age 140, 下一年 brings up dialogs that 确定 and 取消 pass through to a 分享 button
            // offering 微信好友 and 朋友圈.
            UserInfo.Instance.Me.Age = 140;
            Click("返回");
            Click("下一年");
            Click("确定");
            Click("取消");
            Click("分享");
            Logs = string.Empty;
            Click("微信好友");
            Click("朋友圈");
            Assert.Contains("WEIXIN分享成功", Logs);
            Assert.Contains("WEIXIN_CIRCLE分享成功", Logs);
        }

        [Fact]
        public void NewLivesShowABannerAndAfterThreeRebirthsARewardVideoOnceInTwoMinutes()
        {
            NewGame();
            // Counts the reward-ad log lines for each of six new lives.
            int[] videos = new int[6];
            for (int i = 0; i < 6; i++)
            {
                Logs = string.Empty;
                if (i == 5)
                {
                    // Runs 3630 frames before the sixth life, read as 121 seconds at 30 frames a
                    // second, just past the two-minute gap.
                    EngineLoop.RunFrames(121 * 30);
                }
                NewLife();
                Assert.Contains("[UPSDK] banner at bottom", Logs);
                videos[i] = Regex.Matches(Logs, @"\[UPSDK\] reward ad").Count;
            }
            // A video shows on the fourth new life, not on the fifth within two minutes, and again
            // on the sixth after the wait.
            Assert.Equal(new[] { 0, 0, 0, 1, 0, 1 }, videos);
        }

        [Fact]
        public void CinemaShowsAnInterstitialAndAStoreBuildHidesShare()
        {
            NewGame();
            UserInfo.Instance.Me.Age = 19;
            Logs = string.Empty;
            Click("活动");
            Click("娱乐");
            Click("电影");
            Click("去看看");
            Assert.Contains("[UPSDK] interstitial ad", Logs);
            Assert.Contains("电影真好看啊", Screen);
            try
            {
                // A store identifier ending in .vivo makes AppConfigure report Vivo after Restart
                // and hides 分享; the finally clears the identifier for later tests.
                Application.identifier = "com.zenlelin.mylife.vivo";
                Restart();
                Assert.Equal(JalneRen.MarketsPlatform.Vivo, AppConfigure.Platform);
                Click("设置");
                Assert.False(Has("分享"));
            }
            finally
            {
                Application.identifier = null;
            }
        }
    }
}
