/*
 * Turns UI pointer events into team controls. A tap that is not a drag makes the team jump. A
 * horizontal drag moves the lead member's target along x, and up to two followers take targets
 * offset behind and to each side. Every target is clamped to x in [-5, 5]. The static
 * isEnableInput gates all of these events.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchController : MonoBehaviour , IPointerClickHandler , IBeginDragHandler , IDragHandler , IEndDragHandler{

	public static bool isEnableInput = true;
	private float m_fLastInputX;
	private Vector3 m_CachedPos;
	private float m_fValue;

	void Awake()
	{
		// Combined with the ×5 in OnDrag, a drag across the full screen width moves 40 units
		// before clamping. On a 1080-pixel screen, 100 pixels move about 3.7.
		m_fValue = 8f / Screen.width;
	}

	#region IPointerClickHandler 接口
	public void OnPointerClick(PointerEventData eventData)
	{
		// Skips the click that ends a drag.
		if(!eventData.dragging && isEnableInput)
		{		
			GameManager.Instance.playerManager.Jump ();
		}
	}
	#endregion

	#region IBeginDragHandler 接口
	public void OnBeginDrag(PointerEventData eventData)
	{
		if (isEnableInput) 
		{		
			m_fLastInputX = eventData.position.x;
			// The drag starts from the lead axis's current position, not from its earlier target.
			m_CachedPos = GameManager.Instance.playerManager.teamInfo.teamHorAxis[0].localPosition;
		}
	}
	#endregion

	#region IDragHandler 接口
	public void OnDrag(PointerEventData eventData)
	{
		if (isEnableInput) 
		{		
			float delta = (eventData.position.x - m_fLastInputX) ;
			m_CachedPos.x += m_fValue*delta * 5f;

			Move (m_CachedPos);

			// Deltas are incremental, so each event adds only the movement since the previous one.
			m_fLastInputX = eventData.position.x;
		}
	}
	#endregion

	#region IEndDragHandler 接口
	public void OnEndDrag( PointerEventData eventData )
	{
	}
	#endregion

	private void Move (Vector3 _targetPos)
	{
		if (_targetPos.x < -5f) {
			_targetPos.x = -5f;
		} else if (_targetPos.x > 5f) {
			_targetPos.x = 5f;
		}
		//Target position
		GameManager.Instance.playerManager.teamInfo.teamHorMoveTarget[0] = _targetPos;

		if (GameManager.Instance.playerManager.teamInfo.teamHorAxis [1] != null)
		{
			// Follower 1 goes 1.5 left and 1.4 behind the lead. It is clamped separately, so a
			// lead at x = -5 leaves it at -5, not -6.5.
			Vector3 targetPos = _targetPos + new Vector3 (-1.5f, 0, -1.4f);
			if (targetPos.x < -5f) {
				targetPos.x = -5f;
			} else if (targetPos.x > 5f) {
				targetPos.x = 5f;
			}
			GameManager.Instance.playerManager.teamInfo.teamHorMoveTarget [1] = targetPos;
		}

		// Follower 2 mirrors follower 1 on the right and is skipped when that team slot is empty.
		if (GameManager.Instance.playerManager.teamInfo.teamHorAxis [2] != null) 
		{
			Vector3 targetPos = _targetPos + new Vector3(1.5f,0,-1.4f) ;
			if (targetPos.x < -5f) {
				targetPos.x = -5f;
			} else if (targetPos.x > 5f) {
				targetPos.x = 5f;
			}
			GameManager.Instance.playerManager.teamInfo.teamHorMoveTarget[2] = targetPos;
		}

	}
}
