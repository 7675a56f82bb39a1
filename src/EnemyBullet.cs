/*
 * Runs one enemy's firing pattern from the BulletData row of its bullet id. The owner calls Updata
 * repeatedly. Each call either fires a single shot or one spread and invokes the callback, or
 * steps a timed wave sequence that ends with the callback once every wave is out. New bullets come
 * from BulletFactory or BezierBullet and are appended to GlobalData.s_bulletArray. ResetBulletData
 * reloads the row from the enemy's reset id and clears the wave counters, so a changed pattern
 * does not inherit a half-run sequence.
 */
using UnityEngine;

public class EnemyBullet 
{
    private BulletData m_bulletData = null;
    private int m_bullet_index;
    private Transform m_transform;
    private float m_wave_time;
    /// <summary>
    /// One-based count of the next wave to fire. A value above the row's wave_num means the
    /// sequence is done.
    /// </summary>
    private int m_wave_num = 1;
    private BezierValue m_bezierValue;
    private Vector3 m_playerPos = Vector3.zero;
    public EnemyInfos m_enemyInfo;

    public EnemyBullet(Transform _transform, EnemyInfos _infos)
    {
        m_transform = _transform;
        m_enemyInfo = _infos;
        InitBulletData(_infos.bullet_id);
        m_bezierValue = new BezierValue(0, 0, 0);
    }

    public void InitBulletData(int _index)
    {
        m_bullet_index = _index;
        m_bulletData = DataBase.Instance.GetBulletDataByIndex(_index);
        m_enemyInfo.SetBulletId(_index);
    }

    /// <summary>
    /// The id and attack delay must be reset on m_enemyInfo before InitBulletData, because
    /// InitBulletData reads the id back from it.
    /// </summary>
    public void ResetBulletData()
    {
        m_enemyInfo.ResetBulletId();
        m_enemyInfo.ResetAttackDelay();
        InitBulletData(m_enemyInfo.bullet_id);
        ResetWave();
    }

    //重置波数
    public void ResetWave()
    {
        m_wave_num = 1;
        m_wave_time = 0;
    }

    private int tmp_wave_num;
    private int tmp_wave_bullet_num;
    private float tmp_wave_time;
    private float tmp_angle;

    public  delegate void CallBack();

    public void Updata(CallBack callback)
    {
        // While the tutorial stop flag is set, nothing fires and the wave timer does not advance.
        if (PlayerManager.instance.isTeachStopMove)
            return;

        if (m_bulletData == null)
            return;

        tmp_wave_num = m_bulletData.wave_num;
        tmp_wave_bullet_num = m_bulletData.wave_bullet_num;
        // The row holds wave_time in milliseconds. For example, 200 becomes 0.2 seconds.
        tmp_wave_time = m_bulletData.wave_time * 0.001f;
        tmp_angle = m_bulletData.bullet_max_angle;

        //正常子弹单发
        if (tmp_wave_num == 1 && tmp_wave_bullet_num == 1 && tmp_wave_time == 0 && tmp_angle == 0)
        {
            if (GetBulletBallistic() == GlobalData.BulletBallistic.Buttet_Angle)
            {
                AddNormalBullet();
            }

            if (GetBulletBallistic() == GlobalData.BulletBallistic.Buttet_JinZhan)
            {
                AddNormalBullet();
                //青蛙攻击音效
                AudioManager.Instance.SoundPlay("sound_qingwa_attack");
            }
            if (GetBulletBallistic() == GlobalData.BulletBallistic.Buttet_Bezier)
            {
                AddNormalBezierBullet();
            }
            //是否清空子弹 && 重置ID
            if (callback != null)
            {
                callback();
            }
            return;
        }

        //正常子弹多发
        if (tmp_wave_num == 1 && tmp_wave_bullet_num > 1 && tmp_wave_time == 0 && tmp_angle > 0)
        {
            if (GetBulletBallistic() == GlobalData.BulletBallistic.Buttet_Angle || GetBulletBallistic() == GlobalData.BulletBallistic.Buttet_JinZhan)
            {
                AddPluralityBullet(tmp_angle, tmp_wave_bullet_num);
            }

            if (GetBulletBallistic() == GlobalData.BulletBallistic.Buttet_Bezier)
            {
                AddPluralityBezierBullet(tmp_angle, tmp_wave_bullet_num);
            }
            //是否清空子弹 && 重置ID
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // Sequence finished. Example: with wave_num 3 and a 0.2-second wave_time, volleys fire
        // once 0.2 s has passed on each of three later calls. That leaves m_wave_num at 4, so the
        // next call resets and invokes the callback.
        if (m_wave_num > tmp_wave_num)
        {
            ResetWave();
            //是否清空子弹 && 重置ID
            if (callback != null)
            {
                callback();
            }
            return;
        }

        m_wave_time += Time.deltaTime;
        //大波子弹 默认单发
        if (m_wave_time > tmp_wave_time)
        {
            if (GetBulletBallistic() == GlobalData.BulletBallistic.Buttet_Angle || GetBulletBallistic() == GlobalData.BulletBallistic.Buttet_JinZhan)
            {
                AddPluralityBullet(tmp_angle, tmp_wave_bullet_num);
            }
            if (GetBulletBallistic() == GlobalData.BulletBallistic.Buttet_Bezier)
            {
                AddPluralityBezierBullet(tmp_angle, tmp_wave_bullet_num);
            }

            if (m_wave_num <= tmp_wave_num)
            {
                m_wave_time = 0;
                m_wave_num++;
            }
        }
    }

    private int GetAttack()
    {
        // hurt_per scales the enemy's attack in units of 1/10000. Example: attack 200 with
        // hurt_per 5000 gives 100. Convert.ToInt32 rounds to the nearest whole number, with halves
        // going to even.
        return System.Convert.ToInt32(m_enemyInfo.GatActualAttack() * m_bulletData.hurt_per * 0.0001f);
    }

    private GlobalData.BulletBallistic GetBulletBallistic()
    {
        return (GlobalData.BulletBallistic)m_bulletData.launch_type;
    }

    public void AddNormalBullet()
    {
        //创建子弹
        Vector3 newSpawnPoint = m_transform.position + m_transform.forward * 1.5f;
        newSpawnPoint.y += 1.3f;
        // JinZhan enemies also arrive here, but the factory is always asked for a straight bullet
        // along the enemy's yaw.
        BulletBase bulletObject = BulletFactory.CreateButtle(GlobalData.BulletBallistic.Buttet_Angle, newSpawnPoint, GameMountPoint.Instance.m_bulletTargetPoint, m_transform.gameObject, m_bullet_index, GetAttack(), m_transform.eulerAngles.y);
        GlobalData.s_bulletArray.Add(bulletObject);
    }

    /// <summary>
    /// An odd bullet_num adds a shot straight ahead. A positive max_angle spreads the others in
    /// pairs evenly up to plus and minus half of it. Example: 5 bullets over 60 degrees gives shots
    /// at yaw, yaw+15, yaw-15, yaw+30 and yaw-30.
    /// </summary>
    public void AddPluralityBullet(float max_angle, int bullet_num)
    {
        //创建子弹
        Vector3 newSpawnPoint = m_transform.position + m_transform.forward * 1.5f;
        newSpawnPoint.y += 1.3f;

        //是否为奇数  =>  生成正前方子弹
        if (System.Convert.ToBoolean(bullet_num % 2))
        {
            BulletBase bulletObject = BulletFactory.CreateButtle(GlobalData.BulletBallistic.Buttet_Angle, newSpawnPoint, GameMountPoint.Instance.m_bulletTargetPoint, m_transform.gameObject, m_bullet_index, GetAttack(), m_transform.eulerAngles.y);
            GlobalData.s_bulletArray.Add(bulletObject);
        }

        if (max_angle > 0)
        {
            max_angle = max_angle / 2;
            for (int i = 0; i < bullet_num / 2 * 2; i++)
            {
                float angle = max_angle - i / 2 * 2 * max_angle / (bullet_num - 1);
                BulletBase bulletObject = BulletFactory.CreateButtle(GlobalData.BulletBallistic.Buttet_Angle, newSpawnPoint, GameMountPoint.Instance.m_bulletTargetPoint, m_transform.gameObject, m_bullet_index, GetAttack(), m_transform.eulerAngles.y + ((i % 2 == 0) ? angle : -angle));
                GlobalData.s_bulletArray.Add(bulletObject);
            }
        }
    }

    public void AddNormalBezierBullet()
    {
        // The target is the player's shield position at the moment of firing, so the Bezier
        // bullets do not follow later movement.
        m_playerPos = PlayerManager.instance.teamInfo.effectShieldPos.position;
        Vector3 newSpawnPoint = m_transform.position + m_transform.forward * 1.5f;
        newSpawnPoint.y += 1.3f;
        m_bezierValue.SetValue(6f, 4, 0.5f);
        BulletBase tmp_bulletObj = new BezierBullet(m_bulletData.index, newSpawnPoint, m_playerPos, GameMountPoint.Instance.m_bulletTargetPoint, m_transform.gameObject, m_bezierValue, GetAttack());
        GlobalData.s_bulletArray.Add(tmp_bulletObj);

        // The second bullet reuses the same BezierValue with its first value negated, mirroring
        // the first bullet's curve.
        m_bezierValue.SetValue(-6f, 4, 0.5f);
        BulletBase tmp_bulletObj2 = new BezierBullet(m_bulletData.index, newSpawnPoint, m_playerPos, GameMountPoint.Instance.m_bulletTargetPoint, m_transform.gameObject, m_bezierValue, GetAttack());
        GlobalData.s_bulletArray.Add(tmp_bulletObj2);
    }

    /// <summary>
    /// Builds the same mirrored pair as AddNormalBezierBullet. The angle and count passed in do not
    /// change the result.
    /// </summary>
    public void AddPluralityBezierBullet(float max_angle, int bullet_num)
    {
        m_playerPos = PlayerManager.instance.teamInfo.effectShieldPos.position;
        Vector3 newSpawnPoint = m_transform.position + m_transform.forward * 1.5f;
        newSpawnPoint.y += 1.3f;
        m_bezierValue.SetValue(6f, 4, 0.5f);
        BulletBase tmp_bulletObj = new BezierBullet(m_bulletData.index, newSpawnPoint, m_playerPos, GameMountPoint.Instance.m_bulletTargetPoint, m_transform.gameObject, m_bezierValue, GetAttack());
        GlobalData.s_bulletArray.Add(tmp_bulletObj);

        m_bezierValue.SetValue(-6f, 4, 0.5f);
        BulletBase tmp_bulletObj2 = new BezierBullet(m_bulletData.index, newSpawnPoint, m_playerPos, GameMountPoint.Instance.m_bulletTargetPoint, m_transform.gameObject, m_bezierValue, GetAttack());
        GlobalData.s_bulletArray.Add(tmp_bulletObj2);
    }
}
