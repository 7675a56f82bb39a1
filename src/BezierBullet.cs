/*
 * Sends a pooled bullet along a curve that BezierUtils samples from a start, a control and a
 * target point. DOTween moves the model along those points and removes the bullet when the tween
 * completes. BezierValue supplies the width, height and amplitude used to derive the control
 * point, while the second constructor takes the control point directly. Move does not change the
 * position; it only counts flight time and draws a debug line.
 */
using UnityEngine;
using DG.Tweening;
public class BezierValue
{
    public float m_width;
    public float m_high;
    public float m_amplitude;
    public BezierValue(float _width, float _high, float _amplitude)
    {
        SetValue(_width,_high,_amplitude);
    }
    public void SetValue(float _width, float _high, float _amplitude)
    {
        m_width = _width;
        m_high = _high;
        m_amplitude = _amplitude;
    }
}
public class BezierBullet : BulletBase
{
    public Vector3 m_controlPoint;
    public Vector3[] m_beizerList;
    public BezierBullet(int _id,Vector3 _startPos,Vector3 _targetPos,GameObject _targetPoint,GameObject _bulletBelong,BezierValue _value,int _attack)
    {
        Create(_id,_attack,_startPos,_targetPos,_targetPoint,_bulletBelong);
        BulletCollideType((int)GlobalData.BulletCollideBullet.None);
        // Amplitude scales the sum of the two points, so 0.5 yields their midpoint: start (0,0,0)
        // and target (10,0,20) give (5,0,10).
        m_controlPoint = (_startPos + _targetPos)*_value.m_amplitude;
        //根据攻击者是横着走还是竖着走，控制加宽方向
        if (_bulletBelong.transform.forward.normalized.x == 1 ||
            _bulletBelong.transform.forward.normalized.x == -1)
        {
            m_controlPoint.z += _value.m_width;
        }else
        {
            m_controlPoint.x += _value.m_width;
        }
        m_controlPoint.y +=_value.m_high;
        m_beizerList = BezierUtils.GetBeizerList(_startPos,m_controlPoint,_targetPos,m_frequency);
        // The tween duration is the frame time at construction times speed times 1.2. For example,
        // speed 50 at 0.02 seconds gives 1.2 seconds.
        m_mode.transform.DOPath(m_beizerList, Time.deltaTime * GetSpeedRate() * 1.2f, PathType.Linear)
            .SetLookAt(-1).OnComplete(()=> 
            {
                RemoveBullet();
            });
    }
    public BezierBullet(int _id, Vector3 _startPos, Vector3 _targetPos, Vector3 _controlPoint, GameObject _targetPoint, GameObject _bulletBelong,int _attack)
    {
        Create(_id, _attack, _startPos, _targetPos, _targetPoint, _bulletBelong);
        BulletCollideType((int)GlobalData.BulletCollideBullet.None);
        m_controlPoint = _controlPoint;
        m_beizerList = BezierUtils.GetBeizerList(_startPos, m_controlPoint, _targetPos,m_frequency);
        m_mode.transform.DOPath(m_beizerList, Time.deltaTime * GetSpeedRate() * 1.2f, PathType.Linear)
            .SetLookAt(-1).OnComplete(() =>
            {
                RemoveBullet();
            });
    }

    public override void Move()
    {
        if (!m_mode)
        {
            return;
        }
        m_flyTime += Time.deltaTime;
        m_speed = GetSpeedRate() * Time.deltaTime;
        //绘制起点到控制点的调试线
        Debug.DrawLine(m_startPos, m_controlPoint, Color.red);
    }
}
