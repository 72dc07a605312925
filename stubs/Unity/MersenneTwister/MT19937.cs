// Stand-in for the MersenneTwister MT19937 generator: Real2() draws from System.Random.
using System;

namespace MersenneTwister
{
    public static class MT19937
    {
        private static readonly Random m_Random = new Random();

        // A double in [0, 1).
        public static double Real2()
        {
            return m_Random.NextDouble();
        }
    }
}
