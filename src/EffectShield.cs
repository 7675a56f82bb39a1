/*
 * A shield effect: it keeps its place relative to the transform it guards and is destroyed when its
 * time is up.
 */
using UnityEngine;

public class EffectShield : MonoBehaviour
{
    Transform m_target;
    Vector3 m_offset;
    float m_time;

    public void SetTime(float time)
    {
        m_time = time;
    }

    public void SetTransform(Transform target)
    {
        m_target = target;
        m_offset = transform.position - target.position;
    }

    void LateUpdate()
    {
        if (m_target)
        {
            transform.position = m_target.position + m_offset;
        }
        m_time -= Time.deltaTime;
        if (m_time <= 0)
        {
            Destroy(gameObject);
        }
    }
}
