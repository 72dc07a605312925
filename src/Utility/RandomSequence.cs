using System.Collections.Generic;

namespace Utility
{
    /// <summary>
    /// Values that stay the same until the next Random(): GetValue(i) is the i-th draw of a
    /// generator seeded at the last re-roll (once a game year, by YearData.Reset).
    /// </summary>
    public static class RandomSequence
    {
        private static readonly List<float> m_Values = new List<float>();
        private static System.Random m_Generator;

        public static void Random()
        {
            m_Values.Clear();
            m_Generator = new System.Random(UnityEngine.Random.Range(int.MinValue, int.MaxValue));
        }

        /// <summary>
        /// In [0, 1).
        /// </summary>
        public static float GetValue(int index)
        {
            if (m_Generator == null)
            {
                Random();
            }
            while (m_Values.Count <= index)
            {
                m_Values.Add(m_Generator.Next(1 << 24) / (float)(1 << 24));
            }
            return m_Values[index];
        }
    }
}
