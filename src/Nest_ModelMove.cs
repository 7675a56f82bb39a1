/*
 * Turns the dressing model about its vertical axis while the player drags sideways; the model is
 * fetched from Pad_Nest at the start of each drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Nest_ModelMove : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public static bool isEnableInput = true;

    private float m_fLastInputX;
    private Vector3 m_CachedPos;
    private GameObject model;

    private float m_fValue;

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_fLastInputX = eventData.position.x;
        model = Pad_Nest.Instance.dresmodle;
        m_fValue = 8f / Screen.width;
    }

    public void OnDrag(PointerEventData eventData)
    {
        float deltaX = eventData.position.x - m_fLastInputX;
        m_CachedPos.x += m_fValue * deltaX * 5f;
        m_fLastInputX = eventData.position.x;

        Vector3 euler = model.transform.localRotation.eulerAngles;
        // Only the Y angle is kept; a 100-pixel drag to the right on a 1080-pixel-wide screen
        // turns the model by 100 × -50 × 8 / 1080 ≈ -37 degrees.
        model.transform.localRotation = Quaternion.AngleAxis(euler.y + deltaX * -50f * m_fValue, Vector3.up);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}
