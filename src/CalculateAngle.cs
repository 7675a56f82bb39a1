/*
 * GetAngle returns the degrees, from -180 to 180, from the X axis to the XY-plane direction from
 * form to to.
 */
using UnityEngine;

public class CalculateAngle : MonoBehaviour {

	public CalculateAngle()
	{
	}
	
	public static float GetAngle ( Vector3 form , Vector3 to)
	{
		
		Vector3 vec = Vector3.zero;
		vec.x = to.x;
		vec.y = form.y;
		
		float a,b;
		a = to.y - vec.y;
		b = vec.x - form.x;
		// Equals Atan2(to.y - form.y, to.x - form.x); e.g. (0,0) to (1,1) gives 45.
		return RadToDegree( Mathf.Atan2 ( a , b ) );
	}
	
	/// <summary>
	/// 弧度转角度
	/// </summary>
	/// <returns>The to degree.</returns>
	/// <param name="radius">Radius.</param>
	public static float RadToDegree (float radius)
	{
		return radius * 180 / Mathf.PI;
	}
}
