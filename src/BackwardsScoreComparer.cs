/*
 * Sorts integers from high to low: Compare(10, 5) returns -1, so higher scores come first.
 */
using System.Collections.Generic;

public class BackwardsScoreComparer : IComparer<int> {
    public int Compare(int x, int y)
    {
        if (x > y)
            return -1;
        if (y > x)
            return 1;
        else
            return 0;
    }
}
