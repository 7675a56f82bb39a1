/*
 * An effect that keeps to a target (at a height above it and a distance along its facing) while
 * following, and goes back to the effect pool when its time is up.
 */
using UnityEngine;

public class EffectFollow : MonoBehaviour
{
    Transform m_target;
    Vector3 m_offset;
    bool m_isFollow;
    float m_time;

    public void SetFollow(Transform target, float height, float forward, bool isFollow)
    {
        m_target = target;
        m_offset = Vector3.up * height + target.forward * forward;
        m_isFollow = isFollow;
        transform.position = target.position + m_offset;
    }

    public bool IsFollowing(Transform target)
    {
        return gameObject.activeSelf && m_target == target;
    }

    public void SetTime(float time)
    {
        m_time = time;
    }

    void LateUpdate()
    {
        if (m_isFollow && m_target)
        {
            transform.position = m_target.position + m_offset;
        }
        m_time -= Time.deltaTime;
        if (m_time <= 0)
        {
            LoadTools.DestroyPoolPrefab(GlobalData.EffectPoolName, gameObject);
        }
    }
}
