using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Host;
using MyLife;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Plays the game as the host joins it: the Start and Game scenes, clicks by button label through the terminal front.
    public static class Harness
    {
        public static string DataPath;

        static Harness()
        {
            SceneManager.RegisterScene("Start", StartScene.Build);
            SceneManager.RegisterScene("Game", GameScene.Build);
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (type == LogType.Exception)
                {
                    Errors += message + "\n" + stack + "\n";
                }
            };
        }

        public static string Errors = string.Empty;

        // A fresh install: an empty save folder, the start scene, then the game entered.
        public static void NewGame()
        {
            EngineLoop.Reset();
            DataPath = Path.Combine(Path.GetTempPath(), "mylife-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MYLIFE_DATA", DataPath);
            Restart();
        }

        // Quits and launches again on the same save folder: a new process keeps no singleton.
        public static void Restart()
        {
            EngineLoop.Reset();
            foreach (Type type in typeof(UserInfo).Assembly.GetTypes())
            {
                for (Type t = type; t != null; t = t.BaseType)
                {
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Singleton<>) && !type.IsAbstract)
                    {
                        t.GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                    }
                }
            }
            // L binds its lookup once per process; a new launch looks up through the new manager.
            Localization.L.GetString = Localization.LocalizationManager.Instance.GetString;
            Rank.Domain = (Environment.GetEnvironmentVariable("MYLIFE_RANK_URL") ?? "http://127.0.0.1:5123").TrimEnd('/');
            Errors = string.Empty;
            SceneManager.LoadScene("Start");
            Terminal.Settle();
            Click("开始游戏");
        }

        public static Person Me
        {
            get { return UserInfo.Instance.Me; }
        }

        public static long Money
        {
            get { return UserInfo.Instance.Money; }
        }

        public static string Screen
        {
            get { return Terminal.Render(); }
        }

        public static bool Has(string label)
        {
            return Find(label) > 0;
        }

        // Clicks the last button on screen whose label is `label` (dialogs come after the main screen).
        public static string Click(string label)
        {
            int n = Find(label);
            Assert.True(n > 0, "no button '" + label + "' on screen:\n" + Screen);
            Assert.Null(Terminal.Execute(n.ToString()));
            Terminal.Settle();
            Assert.True(Errors.Length == 0, Errors);
            return Screen;
        }

        public static void Type(string text)
        {
            Screen.ToString();
            Assert.Null(Terminal.Execute("t 1 " + text));
            Terminal.Settle();
        }

        public static void Age(int years)
        {
            for (int i = 0; i < years; i++)
            {
                Click("下一年");
            }
        }

        private static int Find(string label)
        {
            int found = -1;
            foreach (Match m in Regex.Matches(Screen, @"\[(\d+)\] (.*)"))
            {
                if (m.Groups[2].Value.Trim() == label)
                {
                    found = int.Parse(m.Groups[1].Value);
                }
            }
            return found;
        }
    }
}
