/*
 * Holds the shared state and lifecycle of a bullet. A Create overload loads the bullet's data row
 * by index, takes a model from the bullet pool at the start position and caches its
 * BulletCollision component. Subclasses drive motion through Move, while callers poll IsMoveEnd
 * for lifetime expiry and IsCoollision for hits reported by that component, then call RemoveBullet
 * to return the model to the pool. Create must run first, since most members read bulletData or
 * the cached component.
 */
using UnityEngine;

/// <summary>
/// 子弹基类(具备最基础的生产出子弹操作)
/// </summary>
public class BulletBase
{
    /// <summary>
    /// Row loaded by index in InitBulletData; speed, life_time, hurt_per and the model names all
    /// come from it.
    /// </summary>
    private BulletData bulletData;
    public float m_flyTime = 0.0f;
    public int m_bulletIndex;
    public Vector3 m_startPos = Vector3.zero;
    public Vector3 m_targetPos = Vector3.zero;
    public GameObject m_mode = null;
    public float m_angle;
    /// <summary>
    /// Offset from m_startPos that subclasses such as AngleBullet accumulate each frame.
    /// </summary>
    public float m_x;
    public float m_y;
    public float m_z;
    public float m_speed;
    public int m_amplitude = 1;
    /// <summary>
    /// Passed by BezierBullet to BezierUtils.GetBeizerList along with its three points.
    /// </summary>
    public int m_frequency = 10;
    public bool m_isTakeBack;
    public string m_belongTag = string.Empty;
    /// <summary>
    /// Returned by IsNeedRemove; nothing in this class sets it.
    /// </summary>
    public bool m_isRemove = false;

    private int m_attackValue;

    private BulletCollision bullrtCollision;

    public BulletBase()
    {
        m_speed = 0f;
        m_flyTime = 0f;
    }


    private void InitBulletData(int _index)
    {
        m_bulletIndex = _index;
        bulletData = DataBase.Instance.GetBulletDataByIndex(_index);
    }
    //直线
    public virtual void Create(int _index, int _attack, Vector3 _startPos, Vector3 _targetPos, GameObject _targetPoint, 
        GameObject _bulletBelong)
    {
        InitBulletData(_index);
        m_startPos = _startPos;
        m_targetPos = _targetPos;
        // The shooter's tag, copied so that IsCoollision can ignore hits on the shooter's own
        // side.
        m_belongTag = _bulletBelong.tag;
        m_attackValue = _attack;

        m_mode = LoadTools.CreatePoolPrefab(GlobalData.BulletPoolName, bulletData.bullet_model, _startPos, null);

        //获取子弹碰撞组件
        bullrtCollision = m_mode.GetComponent<BulletCollision>();
        // A pooled model can still hold the object from its last hit, so the reference is cleared
        // before use.
        SetTriggerObjIsNull();
    }
    //位置追踪
    public virtual void Create(int _index,int _attack, Vector3 _startPos, GameObject _targetPoint, GameObject _bulletBelong,bool _isTakeBake)
    {
        InitBulletData(_index);
        m_startPos = _startPos;
        m_belongTag = _bulletBelong.tag;
        m_isTakeBack = _isTakeBake;
        m_attackValue = _attack;
        m_mode = LoadTools.CreatePoolPrefab(GlobalData.BulletPoolName, bulletData.bullet_model, _startPos, null);

        //获取子弹碰撞组件
        bullrtCollision = m_mode.GetComponent<BulletCollision>();
        SetTriggerObjIsNull();
    }
    //角度子弹
    public virtual void Create(int _index, float _angle,int _attack,Vector3 _startPos, GameObject _targetPoint, GameObject _bulletBelong)
    {
        InitBulletData(_index);
        m_startPos = _startPos;
        m_angle = _angle;
        m_belongTag = _bulletBelong.tag;
        m_attackValue = _attack;
        m_mode = LoadTools.CreatePoolPrefab(GlobalData.BulletPoolName,bulletData.bullet_model,_startPos,null);
        //获取子弹碰撞组件
        bullrtCollision = m_mode.GetComponent<BulletCollision>();
        SetTriggerObjIsNull();
        // Keeps the model's x and z rotation and sets its yaw to 180 plus the angle, so an angle
        // of 90 gives 270.
        float x = m_mode.transform.localRotation.eulerAngles.x;
        float z = m_mode.transform.localRotation.eulerAngles.z;
        m_mode.transform.localRotation = Quaternion.Euler(x, 180 + m_angle, z);
        //设置子弹属性
        SetBulletAttribute();
    }
    /// <summary>
    /// 改变子弹碰撞模式
    /// </summary>
    public void BulletCollideType(int _type)
    {
        // Does nothing before Create or after RemoveBullet, when the model is gone.
        if(m_mode && bullrtCollision)
        {
            bullrtCollision.m_bulletCollideType = _type;
            bullrtCollision.m_belongTag = m_belongTag;
        }
    }
    /// <summary>
    /// 获取碰撞对象
    /// </summary>
    public GameObject GetTriggerObj()
    {
        if (m_mode && bullrtCollision)
        {
            return bullrtCollision.m_triggerObj;
        }
        return null;
    }
    /// <summary>
    /// 设置碰撞对象为空
    /// </summary>
    public void SetTriggerObjIsNull()
    {
        // Writes through bullrtCollision without a check, so it needs Create to have found the
        // component.
        bullrtCollision.m_triggerObj = null;
    }
    /// <summary>
    /// 移动
    /// </summary>
    public virtual void Move()
    {
        if (!m_mode)
        {
            return;
        }
        m_flyTime += Time.deltaTime;
    }
    /// <summary>
    /// 判断一段时间后 回收
    /// </summary>
    public virtual bool IsMoveEnd()
    {
        //持续时间决定死亡
        if (m_flyTime >= bulletData.life_time / 1000f)
        {
            // life_time is in milliseconds, so 2500 ends the bullet once m_flyTime reaches 2.5
            // seconds.
            return true;
        }
        return false;
    }
    /// <summary>
    /// 必须所有父类都能检测到碰撞
    /// </summary>
    public bool IsCoollision()
    {
        if (!m_mode)
        {
            return false;
        }
        if (GetTriggerObj())
        {
            //碰到自己一方不算碰撞
            if (GetTriggerObj().CompareTag(m_belongTag))
            {
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// 移除子弹
    /// </summary>
    public void RemoveBullet()
    {
        if (m_mode)
        {
            // The model is moved to y -100 before it goes back to the pool.
            m_mode.transform.localPosition = new Vector3(0, -100, 0);
            LoadTools.DestroyPoolPrefab(GlobalData.BulletPoolName, m_mode);
        }
        // With m_mode null, Move, GetTriggerObj and IsCoollision stop acting on this bullet; the
        // component's trigger reference is still cleared through the cached bullrtCollision.
        m_mode = null;
        SetTriggerObjIsNull();
    }
    /// <summary>
    /// 是否被移除
    /// </summary>
    public bool IsNeedRemove()
    {
        return m_isRemove;
    }
    /// <summary>
    /// 爆破效果
    /// </summary>
    public void ShowBoomEffect()
    {
        //加载爆破特效
        if (!bulletData.bullet_boom_model.Equals("0"))
        {
            // A boom model name of "0" means no effect. Otherwise the effect is spawned at the
            // bullet's current position, which needs m_mode, and handed to DestroyPoolPrefab with
            // 1f.
            GameObject boomModel = LoadTools.CreatePoolPrefab(GlobalData.BulletPoolName, bulletData.bullet_boom_model, m_mode.transform.position, null);
            LoadTools.DestroyPoolPrefab(GlobalData.BulletPoolName, boomModel, 1f);
        }
    }
    /// <summary>
    /// 速度
    /// </summary>
    public int GetSpeedRate()
    {
        if (bulletData == null)
        {
            // Gives 0 until the data has been loaded.
            return 0;
        }
        return bulletData.speed;
    }
    /// <summary>
    /// 获取子弹类型
    /// </summary>
    public GlobalData.BulletType GetBulletType()
    {
        return (GlobalData.BulletType)bulletData.bullet_type;
    }
    /// <summary>
    /// 获取子弹属性
    /// </summary>
    public GlobalData.BulletAttribute GetBulletAttribute()
    {
        return (GlobalData.BulletAttribute)bulletData.bullet_Attribute;
    }
    /// <summary>
    /// 处理子弹的属性效果
    /// </summary>
    private void SetBulletAttribute()
    {
    }

    public int GetMaxAttack()
    {
        // hurt_per is in ten-thousandths, so attack 200 with hurt_per 15000 gives 300; the cast
        // truncates.
        return (int)(m_attackValue*bulletData.hurt_per/10000f);
    }
}
