/*
 * Wraps one shared System.Random, seeded from the current millisecond, which gives floats in [0,
 * 1) and ints below an exclusive upper bound; Seed replaces the generator so a sequence can be
 * repeated.
 */
using System;

namespace ExtensionLib.Utilities
{
    public static class RandomNumber
    {
        private static Random m_Random = new Random(DateTime.Now.Millisecond);

        public static void Seed(int seed)
        {
            m_Random = new Random(seed);
        }

        public static float GetFloat()
        {
            return (float)m_Random.NextDouble();
        }

        public static int GetInt(int max)
        {
            return m_Random.Next(max);
        }

        public static int GetInt(int min, int max)
        {
            return m_Random.Next(min, max);
        }
    }
}
