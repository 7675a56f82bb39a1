/*
 * Moves a pooled bullet in a straight line over the XZ plane at a fixed heading and height. Each
 * Move call advances it by speed times frame time.
 */
using UnityEngine;
public class AngleBullet : BulletBase
{
    private Vector3 m_newPos;
    private Vector3 m_speedVector3;
    public AngleBullet(int _id,float _angle,int _attack,Vector3 _startPos,GameObject _targetPoint,GameObject _bulletBelong)
    {
        Create(_id,_angle,_attack,_startPos,_targetPoint,_bulletBelong);
        BulletCollideType((int)GlobalData.BulletCollideBullet.None);
    }
    public override void Move()
    {
        if (!m_mode)
        {
            return;
        }
        m_flyTime += Time.deltaTime;
        m_speed = GetSpeedRate() * Time.deltaTime;
        // The angle is in degrees, measured from +z toward +x. At 90 degrees, with speed 10 and
        // deltaTime 0.02, the bullet moves 0.2 along x per frame.
        m_newPos.x = m_startPos.x + m_speed*Mathf.Sin(m_angle*Mathf.PI/180f);
        m_newPos.y = m_startPos.y;
        m_newPos.z = m_startPos.z + m_speed * Mathf.Cos(m_angle * Mathf.PI / 180f);
        m_speedVector3 = m_newPos - m_startPos;
        m_x += m_speedVector3.x;
        m_y += m_speedVector3.y;
        m_z += m_speedVector3.z; 
        m_mode.transform.position = new Vector3(m_x + m_startPos.x, m_y + m_startPos.y, m_z + m_startPos.z);
    }
}
