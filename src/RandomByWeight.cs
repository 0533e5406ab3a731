/*
 * Picks one element with probability proportional to its integer weight: it sums the weights,
 * draws a number below that total, then walks the list adding weights until the running sum passes
 * the draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class RandomByWeight
{
	private static System.Random random = new System.Random();

    public static T Get<T>(IEnumerable<T> items, Func<T, int> weightKey)
    {
        IList<T> itemsList = items.ToList<T>();
        int totalWeight = items.Sum(x => weightKey(x));
        
        // An empty collection or all-zero weights return default(T), e.g. null for reference
        // types, rather than throwing.
        if(totalWeight == 0) return default(T);

        int randomNumberBetweenZeroAndTotalWeight = random.Next(totalWeight);

        // loop through the weights, each time adding the weight to the sum until it is greator than the random number between zero and totalWeight
        // Example
        // itemsList      [ "WeightTen", " WeightOne",   "WeightTwo"]
        // itemWeights    [  10,          1,              2]
        // in one loop we will have these values:
        //      - randomNumberBetweenZeroAndTotalWeight = 12
        //      - runningWeight = 0, 10, 11, 13 for each run of the loop respectively
        int runningWeight = 0;
        foreach(T item in itemsList)
        {
            runningWeight += weightKey(item);
            // Strict less-than means an item of weight zero is never chosen, because the running
            // sum does not grow across it.
            if (randomNumberBetweenZeroAndTotalWeight < runningWeight)
            {
                return item;
            }
        }

        throw new System.ArgumentException("Collection count and weights must be greater than 0");
    }
}
