/*
 * Squared vector length, letting distance comparisons skip the square root.
 */
using UnityEngine;

public static class Helper
{
    public static float SquareLength(Vector3 vector)
    {
        return vector.x * vector.x + vector.y * vector.y + vector.z * vector.z;
    }
}
