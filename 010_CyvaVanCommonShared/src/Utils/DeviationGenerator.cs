/*
 * Adds bounded random noise around a value.
 */
using System;

namespace CyvaVan.Common.Shared.Utils
{
    public class DeviationGenerator
    {
        private Random rand = new Random(42);
        private static DeviationGenerator instance = new DeviationGenerator();

        public static Double Generate(Double val, Double k = 0.1)
        {
            // Takes a lock on the shared instance because Random is not thread-safe.
            // GenerateDeviated on other instances takes no lock.
            lock (instance)
            {
                return instance.GenerateDeviated(val, k);
            }
        }

        public Double GenerateDeviated(Double val, Double k = 0.1)
        {
            // Returns val × (1 + k·(r − 0.5)) with r in [0, 1). For val 50 and k 0.1 the result
            // lies in [47.5, 52.5). The fixed seed 42 repeats the same sequence on every run.
            return ((rand.NextDouble() - 0.5) * k * val) + val;
        }
    }
}
