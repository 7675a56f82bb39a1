/*
 * Small static math helpers for the game: angle wrapping and signed angles, snapping vectors to
 * grid or compass directions, clamping values into segments, rotating points about the configured
 * zero point held in GlobalData, and plain linear interpolation. RoadScript uses RoundingDirection
 * to turn its transform axes into exit vectors and Angle_360 to get the yaw for a newly placed
 * road. The class holds no state, so its methods can be called in any order.
 */
using UnityEngine;

public class MyMath
{

	// 返回正数
	public static float AbsMatchRange(float num, float col)
	{
		// Wraps num into the range 0 to col by repeatedly adding or subtracting col; for example,
		// -30 with col 360 becomes 330 and 370 becomes 10. The upper test is strict, so a value
		// equal to col stays col rather than becoming 0. A negative col is only logged, and the
		// loops still run.
		if (col < 0) {
			Debug.LogError ("NoThisRange");
		}
		while (num < 0) {
			num += col;
		}
		while (num > col) {
			num -= col;
		}
		return num;
	}

    /// <summary>
    /// 留两位小数
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
	public static float RetainTwoDigital(float num)
	{
		// Truncates toward zero rather than rounding: 1.239 becomes 123.9, then 123, then 1.23,
		// and -1.239 becomes -1.23.
		return (int)(num * 100) / 100f;
	}

    /// <summary>
    /// 千位分隔 (1234567 -> 1,234,567)
    /// </summary>
    public static string ThousandsFormat(int num)
    {
        // The invariant culture keeps the separator a comma on any device locale, so -1234567
        // gives "-1,234,567" and 0 gives "0".
        return num.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 时/分/秒(hh:mm:ss)
    /// </summary>
    public static string GetTime_HMS(float second)
    {
        return new MyTimer(second).GetTime_HMS();
    }

    /// <summary>
    /// 数值范围切分
    /// </summary>
    /// <param name="area"></param>
    /// <param name="curVal"></param>
    /// <param name="segmentPoint"></param>
    /// <returns></returns>
    static public int GetPositionByValueArea(int[] area, int curVal, int segmentPoint)
    {
        // Only the first and last elements of area are read, and they are taken as the minimum and
        // maximum of the range.
        int part = 0;
        // Clamps curVal into the range so the result lies between 0 and segmentPoint - 1.
        if (curVal > area[area.Length - 1])
        {
            curVal = area[area.Length - 1];
        }
        else if (curVal < area[0])
        {
            curVal = area[0];
        }

        float dis = area[area.Length - 1] - area[0];
        // Splits the range into segmentPoint equal parts; a range of 0 to 100 with segmentPoint 4
        // gives parts 25 wide.
        float sigmentDis = dis / segmentPoint;

        float curdis = curVal - area[0];

        // Counts the segment ends that curdis is past. With 25-wide parts, 60 passes 25 and 50 but
        // not 75, giving 2. An exact boundary such as 50 stays in the lower part and gives 1.
        while (curdis > sigmentDis * part + sigmentDis)
        {
            part++;
        }

        return part;
    }

    /// <summary>
    /// 以(zerox,zerox)为中心求200这个坐标的角度
    /// </summary>
    static public float GetAngleByZeroPoint(Vector2 p)
    {
       // Measures p relative to the zero point set in GlobalData rather than the world origin.
       Vector2 zeroPoint = new Vector2(GlobalData.s_angle_zero_point_x, GlobalData.s_angle_zero_point_y);
       Vector2 translatePoint = p - zeroPoint;
       // Vector2.Angle is unsigned (0 to 180), measured from straight up.
       float angle = Vector2.Angle(new Vector2(0f, 1f), translatePoint);

        // Points on the right half, including straight up, get a negative sign, so an offset of
        // (1, 0) gives -90 and an offset of (-1, 0) gives 90.
        if (translatePoint.x >= 0f)
        {
            angle = -angle;
        }

        return angle;
    }

    /// <summary>
    /// Moves p into zero-point space, rotates it by the negated angle with EzySlice's helper, then
    /// moves it back, so the rotation pivots on the GlobalData zero point and not on the origin.
    /// </summary>
    static public Vector2 RotateByZeroPoint(Vector2 p, float angle)
    {
        Vector2 zeroPoint = new Vector2(GlobalData.s_angle_zero_point_x, GlobalData.s_angle_zero_point_y);
        Vector2 translatePoint = p - zeroPoint;
        return EzySlice.FMath.RotateAround(translatePoint, -angle) + zeroPoint;

    }

    /// <summary>
    /// 角度取整值
    /// </summary>
    /// <returns></returns>
	static public float FloorDirection(Vector3 a)
	{
		// Reads x and z as angles: it returns 90 when x is above 45, 270 when x is below -45, and
		// in both cases only if z lies within -45 to 45 inclusive. Every other input gives 0; for
		// example, (60, 0, 10) gives 90 and (60, 0, 60) gives 0.
		if (a.x < -45f || a.x > 45f) {
			if (a.z >= -45f && a.z <= 45f) {
				if (a.x >= 0f)
					return 90f;
				else
					return 270f;
			}
		}
		return 0f;
	}

    /// <summary>
    /// 角度取整值-3个方向
    /// </summary>
    /// <returns></returns>
    static public float FloorDirection_Three(Vector3 a)
    {
        // Gives the same three outcomes as FloorDirection (0, 90 or 270) under the same x and z
        // bands.
        if (a.x < -45f || a.x > 45f)
        {
            if (a.z >= -45f && a.z <= 45f)
            {
                if (a.x >= 0f)
                    return 90f;
                else
                    return 270f;
            }
        }
        else
        {
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// 近似向量,获取一个值最接近的值
    /// </summary>
    /// <returns></returns>
    static public Vector3 RoundingDirection(Vector3 p)
	{
		// Snaps the XZ part of p to one of eight compass directions using 0.5 thresholds, and
		// ignores y. Diagonal results such as (1, 0, 1) are not normalized, so callers compare
		// them after normalizing.
		if (p.x > 0.5f) {
            if(p.z < -0.5f)
                return new Vector3(1, 0, -1);
            else if (p.z > 0.5f)
                return new Vector3(1, 0, 1);
            else
                return Vector3.right;
		} else if (p.x < -0.5f) {
            if (p.z < -0.5f)
                return new Vector3(-1, 0, -1);
            else if (p.z > 0.5f)
                return new Vector3(-1, 0, 1);
            else
                return Vector3.left;
		} else {
            // When x lies within -0.5 to 0.5, any z above -0.5 gives forward, including the zero
            // vector.
            if (p.z < -0.5f)
                return Vector3.back;
            else
                return Vector3.forward;
		}
	}


    /// <summary>
    /// APP旋转角度值
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
	public static float EulerAngle_360(Vector2 v)
	{
		// A vector with y of zero returns 90 at once, so both (1, 0) and (-1, 0) give 90. Any
		// other vector gives the negated unsigned angle from the right axis; for example, (0, 1)
		// gives -90.
		if (v.y == 0)
			return 90;
		return -Vector2.Angle(Vector2.right,v);
	}

    /// <summary>
    /// 欧拉差值角度转0-360度
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
	public static float Angle_360(Vector3 src, Vector3 target)
	{
		// The unsigned angle from src to target, from 0 to 180.
		float ang = Vector3.Angle(src,target);

		// The up component of the cross product tells the turning side. From forward to right it
		// is positive and gives 90; from forward to left it is negative and gives 360 - 90 = 270.
		// Parallel vectors have a zero cross product, so the same direction gives 360 and the
		// opposite direction gives 180.
		return (Vector3.Dot(Vector3.up,Vector3.Cross(src,target)) > 0f) ? ang : -ang + 360;
	}

    /// <summary>
    /// 角度转-180~180范围
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
	public static float Angle_180_180(float angle)
	{
		// Steps by whole turns until the value lies within -180 to 180, so 540 becomes 180 and
		// -190 becomes 170. Both ends stay as they are.
		while (angle > 180)
		{
			angle -= 360;
		}

		while (angle < -180)
		{
			angle += 360;
		}

		return angle;
	}

    /// <summary>
    /// Returns a point offset from original by length, sideways to direction within the XZ plane.
    /// Two axis-aligned cases are handled directly.
    /// </summary>
    public static Vector3 GetPerpendicular(Vector3 original, Vector3 direction, float length)
    {
        float time;
        float x, y, z;
        Vector3 parallel = Vector3.up;
        // A direction along z, or the zero vector, is offset by +length on x.
        if (direction.y == 0 && direction.x == 0)
        {
            z = original.z;
            x = length + original.x;
            y = original.y;
        }
        else if (direction.x == 0 && direction.z == 0)
        {
            x = original.x;
            z = length + original.z;
            y = original.y;
        }
        else
        {
            // With parallel fixed as up, the Direction helpers give (d.z, 0, -d.x), so time scales
            // that offset to horizontal length; the root's denominator is d.z² + d.x². The sign is
            // positive only when both d.y and d.x are positive. For example, (1, 1, 0) gives time
            // equal to length.
            if(direction.y>0&&direction.x>0)
               time = Mathf.Sqrt(
                    (length * length) /
                    (Direction.y(parallel, direction) * Direction.y(parallel, direction)
                    + Direction.x(parallel, direction) * Direction.x(parallel, direction)
                    + Direction.z(parallel, direction) * Direction.z(parallel, direction)));
            else
               time = -Mathf.Sqrt(
                    (length * length) /
                    (Direction.y(parallel, direction) * Direction.y(parallel, direction)
                    + Direction.x(parallel, direction) * Direction.x(parallel, direction)
                    + Direction.z(parallel, direction) * Direction.z(parallel, direction)));

            // In that example the offset is (0, 0, -1) multiplied by length, so z moves by -length
            // and x and y keep their values.
            z = Direction.z(parallel, direction) * time + original.z;
            x = Direction.x(parallel, direction) * time + original.x;
            y = Direction.y(parallel, direction) * time + original.y;
        }
       return new Vector3(x, y, z);
    }

    /// <summary>
    /// The x and z helpers match the x and z of the cross product v1 × v2, and y returns the
    /// negated cross y.
    /// </summary>
    public static class Direction
    {
        public static float x(Vector3 v1, Vector3 v2)
        {
            return (v1.y * v2.z - v2.y * v1.z);
        }
        public static float y(Vector3 v1, Vector3 v2)
        {
            return (v1.x * v2.z - v2.x * v1.z);
        }
        public static float z(Vector3 v1, Vector3 v2)
        {
            return (v1.x * v2.y - v2.x * v1.y);
        }
    }

    /// <summary>
    /// Per-axis differences v1 - v2.
    /// </summary>
    public static class Position
    {
        public static float x(Vector3 v1, Vector3 v2)
        {
            return v1.x - v2.x;
        }
        public static float y(Vector3 v1, Vector3 v2)
        {
            return v1.y - v2.y;
        }
        public static float z(Vector3 v1, Vector3 v2)
        {
            return v1.z - v2.z;
        }
    }

    /// <summary>
    /// 线性插值计算
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="target"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    public static Vector2 CalculationLinear(Vector2 origin, Vector2 target, float time)
    {
        float x = 0;
        float y = 0;
        // Unclamped: origin (0, 0), target (10, 20) and time 0.25 give (2.5, 5), while times
        // outside 0 to 1 extrapolate.
        x = origin.x + ((target.x - origin.x) * time);
        y = origin.y + ((target.y - origin.y) * time);
        return new Vector2(x, y);
    }

    /// <summary>
    /// Vector3 form of the same unclamped interpolation, applied per axis.
    /// </summary>
    public static Vector3 CalculationLinear(Vector3 origin, Vector3 target, float time)
    {
        float x = 0;
        float y = 0;
        float z = 0;
        x = origin.x + ((target.x - origin.x) * time);
        y = origin.y + ((target.y - origin.y) * time);
        z = origin.z + ((target.z - origin.z) * time);
        return new Vector3(x, y, z);
    }

}
