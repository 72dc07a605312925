using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    /// <summary>
    /// The life history on the main screen: lines appended to HistoryText. Every appended line also
    /// goes into UserInfo.Records, which the tomb and the memorial upload read.
    /// </summary>
    public class HistoryRecord : MonoSingleton<HistoryRecord>
    {
        public Text HistoryText;

        private int m_LineCount;

        public void Append(string line)
        {
            Show(line);
            Record(line);
        }

        public void Append(string format, params object[] args)
        {
            Append(string.Format(format, args));
        }

        /// <summary>
        /// The heading of a year, e.g. "年龄：3岁".
        /// </summary>
        public void AppendTitle(string title)
        {
            Append(title);
        }

        public void AppendLine(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Append(string.Empty);
            }
        }

        /// <summary>
        /// Shows a line without recording it, for a history read back from a save.
        /// </summary>
        public void Show(string line)
        {
            HistoryText.text = m_LineCount == 0 ? line : HistoryText.text + "\n" + line;
            m_LineCount++;
        }

        /// <summary>
        /// Clears the screen only: UserInfo.Records belongs to the life (NewLife replaces it).
        /// </summary>
        public void ClearAllRecord()
        {
            HistoryText.text = string.Empty;
            m_LineCount = 0;
        }

        private static void Record(string line)
        {
            if (UserInfo.HasInstance() && UserInfo.Instance.Records != null)
            {
                UserInfo.Instance.Records.Add(line);
            }
        }
    }
}
