// Stands in for the slicing library's math helpers: only the 2D rotation the game calls.
using UnityEngine;

namespace EzySlice
{
    public static class FMath
    {
        // Rotates pos about the origin by angle degrees, counter-clockwise.
        public static Vector2 RotateAround(Vector2 pos, float angle)
        {
            float r = angle * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector2(pos.x * c - pos.y * s, pos.x * s + pos.y * c);
        }
    }
}
