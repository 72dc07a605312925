namespace Utility
{
    /// <summary>
    /// Integer draws from UnityEngine.Random, so seeding the engine's generator repeats them.
    /// </summary>
    public static class Random
    {
        /// <summary>
        /// In [0, max).
        /// </summary>
        public static int GetRandom(int max)
        {
            return UnityEngine.Random.Range(0, max);
        }

        /// <summary>
        /// In [min, max).
        /// </summary>
        public static int GetRandom(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        public static int GetRandomInclusive(int min, int max)
        {
            return UnityEngine.Random.Range(min, max + 1);
        }

        /// <summary>
        /// Between a and b inclusive, whichever is larger.
        /// </summary>
        public static int GetRandomInRange(int a, int b)
        {
            return a < b ? GetRandomInclusive(a, b) : GetRandomInclusive(b, a);
        }

        /// <summary>
        /// Shuffles the first count elements in place.
        /// </summary>
        public static void RandomArray<T>(T[] array, int count)
        {
            for (int i = count - 1; i > 0; i--)
            {
                int j = GetRandom(i + 1);
                T temp = array[i];
                array[i] = array[j];
                array[j] = temp;
            }
        }
    }
}
