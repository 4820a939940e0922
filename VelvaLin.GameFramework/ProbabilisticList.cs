/*
 * Picks an item at random in proportion to its weight: it sums the weights, draws a number below
 * the total, then walks the pairs, subtracting each weight until the number falls inside one.
 */
using System.Collections.Generic;

namespace VelvaLin.GameFramework
{
    /// <summary>
    /// Items with weights; <see cref="GetRandomItem"/> returns an item with
    /// probability weight / total.
    /// </summary>
    public class ProbabilisticList<T>
    {
        Dictionary<T, uint> weights = new Dictionary<T, uint>();

        public uint this[T item]
        {
            get { return weights[item]; }
            set { weights[item] = value; }
        }

        public T GetRandomItem()
        {
            uint total = 0;
            foreach (uint weight in weights.Values)
                total += weight;

            // With weights 2 and 3 met in that order, the total is 5: r of 0 or 1 returns the
            // first item, and 2 to 4 the second.
            uint r = (uint)StaticRandom.Get((int)total);
            foreach (var pair in weights)
            {
                if (r < pair.Value)
                    return pair.Key;
                r -= pair.Value;
            }
            // Reached when the list is empty or every weight is 0, since r is then 0 and no weight
            // exceeds it.
            return default(T);
        }
    }
}
