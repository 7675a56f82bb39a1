/*
 * Runs a hero's firing pattern from the BulletData row of its bullet id. The owner calls Updata
 * repeatedly. It fires a single shot or one spread at once, or steps through timed waves. When a
 * pattern completes, it resets the attack spacing on m_characterInfo instead of invoking a
 * callback. Bullets are built through BulletFactory as straight shots and appended to
 * GlobalData.s_bulletArray, with an attack sound per bullet.
 */
using UnityEngine;

public class HeroBullet
{
    private BulletData m_bulletData = null;
    public delegate void CallBack();

    public CallBack callback;
    public CharacterInfos m_characterInfo;

    private int m_bullet_index;
    private Transform m_heroTransform;
    private float m_wave_time;
    private int m_wave_num = 1;
    /// <summary>
    /// When false, shots head where the player manager faces, from GetAngleByForword, rather than
    /// along the hero's own yaw.
    /// </summary>
    private bool isMoveangle;   //是否为移动人物方向角度发射


    public HeroBullet( Transform _transform, CharacterInfos _characterInfo)
    {
        m_heroTransform = _transform;
        m_characterInfo = _characterInfo;
        InitBulletData(_characterInfo.bullet_id);
    }

    public void InitBulletData(int _index)
    {
        m_bullet_index = _index;
        m_bulletData = DataBase.Instance.GetBulletDataByIndex(_index);
        m_characterInfo.SetBulletId(_index);
    }

    /// <summary>
    /// The id must be reset on m_characterInfo before InitBulletData, which reads it back, and the
    /// wave counters are cleared afterwards.
    /// </summary>
    public void ResetBulletData()
    {
        m_characterInfo.ResetBulletId();
        m_characterInfo.ResetAttackSpace();
        InitBulletData(m_characterInfo.bullet_id);
        ResetWave();
    }

    //重置波数
    void ResetWave()
    {
        m_wave_num = 1;
        m_wave_time = 0;
    }

    private int tmp_wave_num;
    private int tmp_wave_bullet_num;
    private float tmp_wave_time;
    private float tmp_angle;

    public void Updata()
    {
        // Unlike the enemy version, there is no null check here, so the row for the hero's bullet
        // id must exist.
        tmp_wave_num = m_bulletData.wave_num;
        tmp_wave_bullet_num = m_bulletData.wave_bullet_num;
        tmp_wave_time = m_bulletData.wave_time * 0.001f;
        tmp_angle = m_bulletData.bullet_max_angle;

        //正常子弹单发
        if (tmp_wave_num == 1 && tmp_wave_bullet_num == 1 && tmp_wave_time == 0 && tmp_angle == 0)
        {
            AddNormalBullet();
            m_characterInfo.ResetAttackSpace();
            return;
        }
        //正常子弹多发
        if (tmp_wave_num == 1 && tmp_wave_bullet_num > 1 && tmp_wave_time == 0 && tmp_angle > 0)
        {
            AddPluralityBullet(tmp_angle, tmp_wave_bullet_num);
            m_characterInfo.ResetAttackSpace();
            return;
        }

        // After the last wave, the counters reset and the attack spacing restarts. Example:
        // wave_num 2 fires two volleys, one every wave_time, and the third qualifying call lands
        // here.
        if (m_wave_num > tmp_wave_num)
        {
            ResetWave();
            m_characterInfo.ResetAttackSpace();
            return;
        }

        m_wave_time += Time.deltaTime;
        //大波子弹 默认单发
        if (m_wave_time > tmp_wave_time)
        {
            AddPluralityBullet(tmp_angle, tmp_wave_bullet_num);

            if (m_wave_num <= tmp_wave_num)
            {
                m_wave_time = 0;
                m_wave_num++;
            }
        }
    }

    public void AddNormalBullet()
    {
        //创建子弹
        Vector3 newSpawnPoint = m_heroTransform.position + m_heroTransform.forward * 1.5f;
        newSpawnPoint.y += 1.3f;
        // The hero's actual attack is used as-is. Unlike enemy bullets, it is not scaled by
        // hurt_per.
        BulletBase tmp_bulletObj = BulletFactory.CreateButtle(GlobalData.BulletBallistic.Buttet_Angle, newSpawnPoint, GameMountPoint.Instance.m_bulletTargetPoint, m_heroTransform.gameObject, m_bullet_index, m_characterInfo.GatActualAttack(), isMoveangle ? m_heroTransform.eulerAngles.y : GetAngleByForword());
        GlobalData.s_bulletArray.Add(tmp_bulletObj);
        AudioManager.Instance.SoundPlay("sound_role_attack");
    }

    public void AddPluralityBullet(float max_angle, int bullet_num)
    {
        //创建子弹
        Vector3 newSpawnPoint = m_heroTransform.position + m_heroTransform.forward * 0.5f;
        newSpawnPoint.y += 1.3f;

        //是否为奇数  =>  生成正前方子弹
        if (System.Convert.ToBoolean(bullet_num % 2))
        {
            BulletBase bulletObject = BulletFactory.CreateButtle(GlobalData.BulletBallistic.Buttet_Angle, newSpawnPoint, GameMountPoint.Instance.m_bulletTargetPoint, m_heroTransform.gameObject, m_bullet_index, m_characterInfo.GatActualAttack(), isMoveangle ? m_heroTransform.eulerAngles.y : GetAngleByForword());
            GlobalData.s_bulletArray.Add(bulletObject);
            AudioManager.Instance.SoundPlay("sound_role_attack");
        }

        if (max_angle > 0)
        {
            max_angle = max_angle / 2;
            for (int i = 0; i < bullet_num / 2 * 2; i++)
            {
                float angle = max_angle - i / 2 * 2 * max_angle / (bullet_num - 1);
                BulletBase bulletObject = BulletFactory.CreateButtle(GlobalData.BulletBallistic.Buttet_Angle, newSpawnPoint, GameMountPoint.Instance.m_bulletTargetPoint, m_heroTransform.gameObject, m_bullet_index, m_characterInfo.GatActualAttack(), isMoveangle ? m_heroTransform.eulerAngles.y + ((i % 2 == 0) ? angle : -angle) : GetAngleByForword() + ((i % 2 == 0) ? angle : -angle));
                GlobalData.s_bulletArray.Add(bulletObject);
                AudioManager.Instance.SoundPlay("sound_role_attack");
            }
        }
    }

    //获取方向
    private float GetAngleByForword()
    {
        // This reads the player manager's transform, not this hero's, so every hero aims where the
        // player faces.
        Vector3 forwardVector = PlayerManager.instance.transform.forward;
        return MyMath.Angle_360(Vector3.forward, forwardVector);
    }
}
