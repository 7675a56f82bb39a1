using UnityEngine;

/// <summary>
/// Moves a bullet forward from its start point while swinging it sideways along a sine. The heading
/// is fixed at creation from the owner's forward, and only the four flat axis headings are handled.
/// The sideways offset is recomputed each frame, while the forward offset builds up. When the
/// take-back flag is set, the sine phase runs backwards.
/// </summary>
public  class SinBullet : BulletBase
{
    private Vector3 m_forward;
    private float timer = 0;
    public SinBullet(int _id, int _attack, Vector3 _startPos, GameObject _targetPoint, GameObject _bulletBelong,  bool _isTakeBake = false)
    {
        Create(_id, _attack, _startPos, _targetPoint, _bulletBelong, _isTakeBake);
        BulletCollideType(System.Convert.ToInt32(GlobalData.BulletCollideBullet.None));
        m_amplitude = 4;
        m_frequency = 18;
        // The heading is captured once at creation, so turning the owner later does not bend the
        // bullet.
        m_forward = _bulletBelong.transform.forward;
    }

    public override void  Move()
    {
        if (!m_mode) return;
        m_flyTime += Time.deltaTime;
        m_speed = GetSpeedRate() * Time.deltaTime;
        // Mathf.Lerp clamps its factor to 1, so once game time passes one second the phase
        // advances at the full frequency of 18 radians per second. The sign flips when the
        // take-back flag is set.
        if (m_isTakeBack) timer += Time.deltaTime * Mathf.Lerp(-1, -m_frequency, Time.time);
        else
            timer += Time.deltaTime * Mathf.Lerp(1, m_frequency, Time.time);

        // Each component of the heading is rounded, so only headings close to one of the four flat
        // axes match. For any other heading the offsets stay unchanged and the bullet does not
        // move.
        if (Mathf.RoundToInt(m_forward.x) == 0 && Mathf.RoundToInt(m_forward.y) == 0 && Mathf.RoundToInt(m_forward.z) == 1)
        {
            // The sideways offset is not cumulative. It swings between plus and minus 0.1 × speed
            // rate / 4, for example ±0.25 at a speed rate of 10.
            m_x = Mathf.Sin(timer) * 0.1f * GetSpeedRate() / m_amplitude;
            m_y = 0;
            m_z += m_speed;
        }
        else if (Mathf.RoundToInt(m_forward.x) == 1 && Mathf.RoundToInt(m_forward.y) == 0 && Mathf.RoundToInt(m_forward.z) == 0)
        {
            m_x += m_speed;
            m_y = 0;
            m_z = Mathf.Sin(timer) * 0.1f * GetSpeedRate() / m_amplitude;
        }
        else if (Mathf.RoundToInt(m_forward.x) == 0 && Mathf.RoundToInt(m_forward.y) == 0 && Mathf.RoundToInt(m_forward.z) == -1)
        {
            m_x = -(Mathf.Sin(timer) * 0.1f * GetSpeedRate()) / m_amplitude;
            m_y = 0;
            m_z -= m_speed;
        }
        else if (Mathf.RoundToInt(m_forward.x) == -1 && Mathf.RoundToInt(m_forward.y) == 0 && Mathf.RoundToInt(m_forward.z) == 0)
        {
            m_x -= m_speed;
            m_y = 0;
            m_z = -(Mathf.Sin(timer) * 0.1f * GetSpeedRate()) / m_amplitude;
        }
        // The position is rebuilt each frame from the start point plus the offsets, not moved from
        // the current position.
        m_mode.transform.position = new Vector3(m_x + m_startPos.x, m_y + m_startPos.y, m_z + m_startPos.z);
    }
}
