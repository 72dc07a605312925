using System;
using System.IO;
using System.Linq;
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
                Logs += message + "\n";
                if (type == LogType.Exception)
                {
                    Errors += message + "\n" + stack + "\n";
                }
            };
        }

        // The exceptions, and all messages, logged since the last NewGame or Restart.
        public static string Errors = string.Empty;
        public static string Logs = string.Empty;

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
            Errors = Logs = string.Empty;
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

        // The labels of the buttons that take clicks, in their order on screen.
        public static string[] Labels
        {
            get { return Buttons().Select(m => m.Groups[2].Value.Trim()).ToArray(); }
        }

        public static bool Has(string label)
        {
            return Find(l => l == label) > 0;
        }

        public static bool Recorded(string line)
        {
            return UserInfo.Instance.Records.Any(r => r.Contains(line));
        }

        // Clicks the last button on screen whose label is `label` (dialogs come after the main screen).
        public static string Click(string label)
        {
            return Press(Find(l => l == label), "button '" + label + "'");
        }

        // Clicks the last button whose label starts with `start` (a list row, whose label goes on with its figures).
        public static string ClickRow(string start)
        {
            return Press(Find(l => l.StartsWith(start)), "row '" + start + "'");
        }

        // Closes the open dialog while it has a close control (a tap-to-close dialog, a notice shown as "title | text",
        // 关闭), until `until` shows. With no dialog open nothing is clicked: the panels' own rows and 关闭 stay.
        public static void Tap(string until = null)
        {
            string closer;
            while (!(until != null && Has(until)) && DialogOpen()
                && (closer = Labels.FirstOrDefault(l => Regex.IsMatch(l, @"^(\(CustomDialog\w*\)|.+ \| .+|关闭)$"))) != null)
            {
                Click(closer);
            }
        }

        public static void Type(string text)
        {
            Terminal.Render();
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

        private static string Press(int n, string what)
        {
            Assert.True(n > 0, "no " + what + " on screen:\n" + Screen);
            Assert.Null(Terminal.Execute(n.ToString()));
            Terminal.Settle();
            Assert.True(Errors.Length == 0, Errors);
            return Screen;
        }

        // The number of the last button whose label matches, or -1.
        private static int Find(Func<string, bool> match)
        {
            Match found = Buttons().LastOrDefault(m => match(m.Groups[2].Value.Trim()));
            return found == null ? -1 : int.Parse(found.Groups[1].Value);
        }

        // The buttons that take clicks, as the terminal numbers them: "[n] label".
        private static Match[] Buttons()
        {
            return Regex.Matches(Screen, @"\[(\d+)\] (.*)").ToArray();
        }

        // As the terminal decides it: an active child of DialogContainer covers the screen.
        private static bool DialogOpen()
        {
            GameObject container = GameObject.Find("DialogContainer");
            for (int i = 0; container != null && i < container.transform.childCount; i++)
            {
                if (container.transform.GetChild(i).gameObject.activeSelf)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
