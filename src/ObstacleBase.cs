/*
 * Base for pooled obstacles. Born attaches the obstacle to a parent at a local position, resets
 * its rotation and scale, and marks it used and untriggered.
 */
using UnityEngine;

public class ObstacleBase : MonoBehaviour
{

    public ObstacleData data;
    public bool isUse;
    public bool isTriggered;


    #region 公共方法
    /// <summary>
    /// Subclasses call this first and then adjust rotation, position or activation.
    /// </summary>
    public virtual void Born(ObstacleData dt, Transform trs, Vector3 pos, Vector3 dir)
    {
        //障碍物类型id
        data = dt;
        //设置父物体(平铺体)
        transform.parent = trs;
        transform.localPosition = pos;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        isUse = true;
        isTriggered = false;
    }

    #endregion
}
