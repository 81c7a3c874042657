/*
 * Random helpers that read Vector2 values as ranges: one vector's components as a min and max, or
 * two vectors as opposite corners of a box.
 */
using UnityEngine;

public static class Vector2Extensions
{
    public static float RandomBetweenEnds(this Vector2 vector2)
    {
        // The float Range includes both ends, so (1, 3) gives a value from 1 to 3.
        return Random.Range(vector2.x, vector2.y);
    }

    public static Vector2 RandomBetweenVectors(this Vector2 self, Vector2 other)
    {
        // Each axis is drawn independently, giving a point in the axis-aligned box between the two
        // vectors.
        return new Vector2(Random.Range(self.x, other.x), Random.Range(self.y, other.y));
    }
}
