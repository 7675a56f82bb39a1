/*
 * Reports whether a screen point hits any UI raycast target, either on one canvas or across every
 * raycaster the current EventSystem knows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MyIPointerOverUI
{
    public MyIPointerOverUI() { }

    public static bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
    {

        PointerEventData pointerEventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        pointerEventData.position = screenPosition;

        // The canvas must carry a GraphicRaycaster, and only graphics on that canvas are tested.
        var graphicRaycaster = canvas.gameObject.GetComponent<UnityEngine.UI.GraphicRaycaster>();
        List<RaycastResult> results = new List<RaycastResult>();

        graphicRaycaster.Raycast(pointerEventData, results);

        return results.Count > 0;
    }

    public static bool IsPointerOverUIObject()
    {
        PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        var raycastResults = new List<RaycastResult>();
        // RaycastAll uses every active raycaster, so a physics raycaster on a camera would also
        // count 3D hits here.
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventData, raycastResults);

        return raycastResults.Count > 0;
    }

}
