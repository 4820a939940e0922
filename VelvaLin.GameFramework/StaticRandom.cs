/*
 * Wraps one shared System.Random for the whole AppDomain, so every caller draws from one sequence;
 * upper bounds are exclusive.
 */
using System;

namespace VelvaLin.GameFramework
{
    public static class StaticRandom
    {
        static Random random = new Random();

        public static int Get(int max)
        { return random.Next(max); }

        public static int Get(int min, int max)
        { return random.Next(min, max); }

        public static double GetDouble()
        { return random.NextDouble(); }
    }
}
