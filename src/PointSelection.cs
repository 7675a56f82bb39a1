/*
 * Draws a 0.1-radius gizmo sphere at this object in the chosen color.
 */
using UnityEngine;

public class PointSelection: MonoBehaviour
{
    public Color color;

    public void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawSphere(transform.position, 0.1f);
    }
}
