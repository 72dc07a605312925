using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The terminal front: prints the active screen as text and turns typed commands into clicks and input.
    public static class Terminal
    {
        private const int MaxLines = 20;
        private const int MinFrames = 3;
        private const int QuietFrames = 5;
        private const int MaxFrames = 600;

        private static Transform s_Dialog;
        private static readonly List<Button> s_Buttons = new List<Button>();
        private static readonly List<InputField> s_InputFields = new List<InputField>();
        private static readonly List<Dropdown> s_Dropdowns = new List<Dropdown>();

        public static void Run(TextReader input, TextWriter output)
        {
            Settle();
            output.WriteLine(Render());
            string line;
            while (!Application.IsQuitting && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "q")
                {
                    break;
                }
                string error = Execute(line);
                if (error != null)
                {
                    output.WriteLine("? " + error);
                    continue;
                }
                Settle();
                output.WriteLine("---- " + line);
                if (Application.IsQuitting)
                {
                    break;
                }
                output.WriteLine(Render());
            }
        }

        public static string Execute(string line)
        {
            if (line.Length == 0)
            {
                return null;
            }
            string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            int n;
            if (parts.Length == 1 && int.TryParse(parts[0], out n))
            {
                if (n < 1 || n > s_Buttons.Count)
                {
                    return "no button " + n;
                }
                EngineLoop.Click(s_Buttons[n - 1].gameObject);
                return null;
            }
            if (parts[0] == "t" && parts.Length >= 2 && int.TryParse(parts[1], out n))
            {
                if (n < 1 || n > s_InputFields.Count)
                {
                    return "no input field " + n;
                }
                InputField field = s_InputFields[n - 1];
                string text = parts.Length == 3 ? parts[2] : string.Empty;
                field.text = text;
                field.onEndEdit.Invoke(text);
                return null;
            }
            int k;
            if (parts[0] == "d" && parts.Length == 3 && int.TryParse(parts[1], out n) && int.TryParse(parts[2], out k))
            {
                if (n < 1 || n > s_Dropdowns.Count)
                {
                    return "no dropdown " + n;
                }
                Dropdown dropdown = s_Dropdowns[n - 1];
                if (k < 1 || k > dropdown.options.Count)
                {
                    return "no option " + k;
                }
                dropdown.value = k - 1;
                return null;
            }
            return "commands: <n> click, t <n> <text>, d <n> <k>, q";
        }

        // Runs frames until the screen stays the same for a few frames (the dialog queue has settled) and no coroutine
        // waits on a web request.
        public static void Settle()
        {
            string last = null;
            int quiet = 0;
            for (int frame = 0; frame < MaxFrames && !Application.IsQuitting; frame++)
            {
                EngineLoop.Frame();
                string screen = Render();
                quiet = screen == last ? quiet + 1 : 0;
                last = screen;
                if (!EngineLoop.WaitingOutside)
                {
                    if (frame >= MinFrames && quiet >= QuietFrames)
                    {
                        break;
                    }
                }
                else
                {
                    Thread.Sleep(5);
                }
            }
        }

        public static string Render()
        {
            // A dialog covers the screen: only its own buttons take clicks.
            s_Dialog = null;
            GameObject container = GameObject.Find("DialogContainer");
            for (int i = container == null ? -1 : container.transform.childCount - 1; i >= 0 && s_Dialog == null; i--)
            {
                Transform child = container.transform.GetChild(i);
                s_Dialog = child.gameObject.activeSelf ? child : null;
            }
            s_Buttons.Clear();
            s_InputFields.Clear();
            s_Dropdowns.Clear();
            var lines = new List<string>();
            foreach (GameObject root in EngineLoop.RootObjects)
            {
                if (root != null)
                {
                    Walk(root.transform, 0, lines);
                }
            }
            return string.Join("\n", lines);
        }

        private static void Walk(Transform t, int depth, List<string> lines)
        {
            if (t == null || !t.gameObject.activeSelf)
            {
                return;
            }
            string indent = new string(' ', Math.Min(depth, 8));

            InputField inputField = t.GetComponent<InputField>();
            if (inputField != null && inputField.enabled)
            {
                s_InputFields.Add(inputField);
                lines.Add(indent + "<t " + s_InputFields.Count + "> [" + inputField.text + "]");
                return;
            }
            Dropdown dropdown = t.GetComponent<Dropdown>();
            if (dropdown != null && dropdown.enabled)
            {
                s_Dropdowns.Add(dropdown);
                var options = new StringBuilder();
                for (int i = 0; i < dropdown.options.Count; i++)
                {
                    options.Append(i == dropdown.value ? " *" : "  ").Append(i + 1).Append('.').Append(dropdown.options[i].text);
                }
                lines.Add(indent + "<d " + s_Dropdowns.Count + ">" + options);
                return;
            }

            string bar = Bar(t);
            Button button = t.GetComponent<Button>();
            bool clickable = button != null && button.enabled && button.interactable && (s_Dialog == null || t.IsChildOf(s_Dialog));
            if (button != null)
            {
                string number = clickable ? "[" + (s_Buttons.Count + 1) + "] " : "[x] ";
                // A tinted row (one's own on the leaderboards) is marked, as the screen shows it in colour.
                Image image = t.GetComponent<Image>();
                if (image != null && !image.color.Equals(Color.white))
                {
                    number = "* " + number;
                }
                if (clickable)
                {
                    s_Buttons.Add(button);
                }
                Text label = t.GetComponent<Text>() ?? ChildText(t, "Text");
                if (bar != null)
                {
                    lines.Add(indent + number + bar);
                }
                else if (label != null)
                {
                    lines.Add(indent + number + OneLine(label.text));
                    WalkChildren(t, depth, lines, label.transform);
                }
                else
                {
                    var texts = new List<string>();
                    CollectTexts(t, texts);
                    if (!HasControls(t) && texts.Count > 0 && texts.Count <= 3)
                    {
                        lines.Add(indent + number + string.Join(" | ", texts));
                    }
                    else
                    {
                        lines.Add(indent + number + "(" + t.name.Replace("(Clone)", "") + ")");
                        WalkChildren(t, depth, lines, null);
                    }
                }
                return;
            }
            if (bar != null)
            {
                lines.Add(indent + bar);
                return;
            }

            Text text = t.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            {
                AddText(lines, indent, text.text);
            }
            if (t.GetComponent<ScrollRect>() != null && !HasControls(t))
            {
                var inner = new List<string>();
                WalkChildren(t, depth, inner, null);
                AddTail(lines, inner);
                return;
            }
            WalkChildren(t, depth, lines, null);
        }

        private static void WalkChildren(Transform t, int depth, List<string> lines, Transform skip)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child != skip)
                {
                    Walk(child, depth + 1, lines);
                }
            }
        }

        // A stat bar: a "Frame/Image" fill with a "Text" label beside it.
        private static string Bar(Transform t)
        {
            Transform fill = t.Find("Frame/Image");
            Text label = ChildText(t, "Text");
            if (fill == null || label == null || fill.GetComponent<Image>() == null)
            {
                return null;
            }
            float amount = Mathf.Clamp01(fill.GetComponent<Image>().fillAmount);
            int filled = Mathf.RoundToInt(amount * 10);
            return OneLine(label.text) + " [" + new string('#', filled) + new string('.', 10 - filled) + "] " + Mathf.RoundToInt(amount * 100);
        }

        private static Text ChildText(Transform t, string name)
        {
            Transform child = t.Find(name);
            if (child == null || !child.gameObject.activeSelf)
            {
                return null;
            }
            return child.GetComponent<Text>();
        }

        private static bool HasControls(Transform t)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                if (child.GetComponent<Button>() != null || child.GetComponent<InputField>() != null
                    || child.GetComponent<Dropdown>() != null || HasControls(child))
                {
                    return true;
                }
            }
            return false;
        }

        private static void CollectTexts(Transform t, List<string> texts)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                Text text = child.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                {
                    texts.Add(OneLine(text.text));
                }
                CollectTexts(child, texts);
            }
        }

        private static void AddText(List<string> lines, string indent, string text)
        {
            var inner = new List<string>();
            foreach (string line in Plain(text).Split('\n'))
            {
                inner.Add(indent + line);
            }
            AddTail(lines, inner);
        }

        private static void AddTail(List<string> lines, List<string> inner)
        {
            if (inner.Count > MaxLines)
            {
                lines.Add(inner[0].Substring(0, inner[0].Length - inner[0].TrimStart().Length) + "... (" + (inner.Count - MaxLines) + " earlier lines)");
                inner = inner.GetRange(inner.Count - MaxLines, MaxLines);
            }
            lines.AddRange(inner);
        }

        private static string OneLine(string text)
        {
            return Plain(text).Replace("\n", " / ");
        }

        // Rich text tags (<color=red>, <b>, <size=..>) are dropped.
        private static string Plain(string text)
        {
            return Regex.Replace(text, "</?(color|b|i|size)(=[^>]*)?>", "").Replace("\r", "");
        }
    }
}
