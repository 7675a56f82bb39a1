/*
 * Makes the camera rig follow a target at the offset measured at Start, rotated by the target's
 * current rotation. It also eases a horizontal-axis child toward a scaled copy of the live team's
 * axis. DOTween drives an added world rotation, whose yaw is snapped to a whole degree, and a
 * position shake on the child camera.
 */
using UnityEngine;
using DG.Tweening;

public class CameraFollower : MonoBehaviour {

	public Transform target;
	public Transform CamHorizontalAxis ;
	private Vector3 posOffest ;

	private Camera cam;

	private Vector3 velocity = Vector3.zero;
	public float smoothScale = 0.5f;
	public float smoothTime = 0.3f;
	public Vector3[] path = new Vector3[3]{new Vector3(0, 0, 0), new Vector3(0, 0, -5), new Vector3(0, 0, 0)};
	public float pathTime = 1f;

	void Start () 
	{
		// Measured once, so the rig keeps this offset relative to the target's rotation from then
		// on.
		posOffest = target.position - transform.position;
		cam = transform.GetComponentInChildren<Camera>();
       
	}
	
	void LateUpdate () 
	{
		Transform teamHorAxis = GameManager.Instance.playerManager.GetAliveTeamHorAxis ();
		// When there is no live team axis, the frame is skipped entirely, including the follow
		// step below.
		if (teamHorAxis == null) {
			return;
		}
		// Eases toward the team axis at smoothScale strength. With 0.5, a team offset of x = 4
		// settles the axis at x = 2.
		CamHorizontalAxis.localPosition = Vector3.SmoothDamp(CamHorizontalAxis.transform.localPosition, teamHorAxis.localPosition * smoothScale, ref velocity, smoothTime);

		transform.position = target.transform.position - target.transform.rotation * posOffest;
       
	}

	public void SetDoRotate (Vector3 vector, float duration = 1f)
	{
		transform.DORotate (vector, duration, RotateMode.WorldAxisAdd).OnComplete(()=>{
			Vector3 euler = transform.localEulerAngles;
			// Rounds the yaw after the tween so repeated 90-degree turns do not build up
			// fractional error.
			transform.localEulerAngles = new Vector3(euler.x, Mathf.RoundToInt(euler.y), euler.z);
		});
	}

	public void CameraShake ()
	{
		Tweener tw = cam.DOShakePosition (0.4f, 0.3f, 10, 90, true);
		tw.OnComplete(()=>{
			// Rewinds the shake so the camera returns along the same path to where it started.
			tw.PlayBackwards();
		});
	}

	public void CameraMove (Vector3 pos)
	{
	}
}
