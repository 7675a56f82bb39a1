/*
 * Samples a quadratic Bezier curve, given a start point, one control point and an end point, into
 * an array of positions.
 */
using UnityEngine;

public class BezierUtils {

    // p0起始点，p1控制点，p2终点，t范围[0,1]
    private static Vector3 CalculateQuadraticBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        // Evaluates (1-t)²·p0 + 2(1-t)t·p1 + t²·p2, so t = 0 gives p0 and t = 1 gives p2.
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        Vector3 p = uu * p0;

        p += 2 * u * t * p1;
        p += tt * p2;
        return p;
    }

    // 起始点，控制点，终点，段数
    public static Vector3[] GetBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
    {

        Vector3[] path = new Vector3[segmentNum];

        // Starts at i = 1, so the start point is left out and the last entry is the end point;
        // with 4 segments t is 0.25, 0.5, 0.75 and 1.
        for (int i = 1; i <= segmentNum; i++)
        {

            float t = i / (float)segmentNum;
            Vector3 pixel = CalculateQuadraticBezierPoint(t, startPoint, controlPoint, endPoint);
            path[i-1] = pixel;

        }

        return path;
    }
}
