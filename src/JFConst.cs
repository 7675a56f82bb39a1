using UnityEngine;

/// <summary>
/// 触摸 helpers: the first touch, or the left mouse button.
/// </summary>
public static class JFConst
{
    public static bool TouchBegin()
    {
        if (Input.GetMouseButtonDown(0))
            return true;
        return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
    }

    public static bool TouchIng()
    {
        if (Input.GetMouseButton(0))
            return true;
        return Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary);
    }

    public static bool TouchEnd()
    {
        if (Input.GetMouseButtonUp(0))
            return true;
        return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended;
    }

    /// <summary> rect as NoviceGuide makes it: x, y its top-left corner, the height going down </summary>
    public static bool isPointInRect(Vector3 p, Rect rect)
    {
        return p.x >= rect.x && p.x <= rect.x + rect.width && p.y <= rect.y && p.y >= rect.y - rect.height;
    }
}
