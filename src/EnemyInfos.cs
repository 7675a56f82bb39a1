/*
 * Keeps one enemy's stats loaded by id from DataBase, with max HP and attack scaled by bosses
 * killed and seconds since the last boss kill. It tracks current HP and two attack timers that
 * callers add time to and reset.
 */
using UnityEngine;

public class EnemyInfos : GameRoleState
{
    // 敌人属性
    private string name = string.Empty;
    private EnemyData enemyData;
    public int enemy_id;
    private int hp;//生命值
    private int hp_max;//生命值（上限）
    private int attack;//攻击力
    private int attack_max;//攻击力（上限）
    /// <summary>
    /// Milliseconds; IsAttack multiplies by 0.001 to compare with seconds.
    /// </summary>
    public int attack_delay;//攻击间隔前摇pre-delay
    public int attack_space;//攻击间隔后摇
    public int bullet_id;
    /// <summary>
    /// 血条偏移
    /// </summary>
    private int hp_offset;
    // 击杀此敌人得到的分数
    private int score;
    private int drop_id;
    private string model_name = string.Empty;
    private string enemy_icon = string.Empty;
    public int entry_type;//出场方式，1单体，2空间
    public int entry_range;//出场范围
    public int warning_type;//警告类型，1单体，2空间
    public int warning_range;//警告范围
    public int run_point;//逃跑点偏移
    public int speed;//跑动速度
    public int speed_time;
    public int attack_type;//敌人技能，1无，2投掷
    public int attack_range;//敌人技能范围
    public int skill_id;//技能id
    /// <summary>
    /// Accumulated seconds, grown by IsAttack and IsAttackSpace and cleared by the Reset methods.
    /// </summary>
    float attackDelay = 0;//攻击间隔
    float attackSpace = 0;//攻击间隔
    
    public bool isDead = false;//该角色是否死亡
	public float m_runTime = 0.0f;//当前的跑动时间

    public EnemyInfos()
    {
    }

	/// <summary>
	/// 初始化属性
	/// </summary>
	public void InitAttribute(int _id)
    {
        enemy_id = _id;
        // Must come first, because InitMaxHp and InitMaxAttack read enemyData; the raw HP and
        // attack from the table are then replaced by the scaled maximums.
        ReadDataBase();
        this.isDead = false;
        InitMaxHp();
        InitMaxAttack();
        attack = GetMaxAttack();
        hp = GetMaxHp();
        ResetAttackDelay();
        ResetAttackSpace();
    }

    // 从数据库中读取属性
    private void ReadDataBase()
    {
        enemyData = DataBase.Instance.GetEnemyDataByIndex(enemy_id);
        name = enemyData.name;
        attack = enemyData.attack;
        hp = enemyData.hp;
        model_name = enemyData.model_name;
        enemy_icon = enemyData.enemy_icon;
        hp_offset = enemyData.hp_offset;
        attack_delay = enemyData.attack_delay;
        attack_space = enemyData.attack_space;
        score = enemyData.score;
        drop_id = enemyData.drop_id;
        bullet_id = enemyData.bullet_id;
        entry_type = enemyData.entry_type;
        entry_range = enemyData.entry_range;
        warning_type = enemyData.warning_type;
        warning_range = enemyData.warning_range;
        run_point = enemyData.run_point;
        speed = enemyData.speed;
        speed_time = enemyData.speed_time;
        attack_type = enemyData.attack_type;
        attack_range = enemyData.attack_range;
        skill_id = enemyData.skill_id;
    }

    /// <summary>
    /// 获得敌人数据
    /// </summary>
    /// <returns>The enemy attribute.</returns>
    public EnemyData GetEnemyAttribute()
    {
        return enemyData;
    }

    // 受伤扣HP
    public void Injured(int _hp)
    {
        // HP is clamped at 0 and isDead set; a negative value raises HP with no cap.
        hp -= _hp;
        if (hp <= 0)
        {
            hp = 0;
            isDead = true;
        }
    }

    /// <summary>
    /// 获得是否能够攻击
    /// </summary>
    /// <returns><c>true</c> if this instance is attack the specified deltaTime; otherwise, <c>false</c>.</returns>
    public bool IsAttack(float deltaTime)
    {
        attackDelay += deltaTime;
        // Stays true once reached until ResetAttackDelay, e.g. attack_delay 1500 is true after 1.5
        // s of added deltaTime.
        if (attackDelay >= attack_delay * 0.001f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获得攻击间隔是否结束
    /// </summary>
    /// <returns><c>true</c> if this instance is attack the specified deltaTime; otherwise, <c>false</c>.</returns>
    public bool IsAttackSpace(float deltaTime)
    {
        attackSpace += deltaTime;
        if (attackSpace >= attack_space * 0.001f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 攻击重置
    /// </summary>
    public void ResetAttackDelay()
    {
        attackDelay = 0;
    }

    /// <summary>
    /// 获得攻击倒计时
    /// </summary>
    public float GetAttackDelay()
    {
        return attackDelay;
    }

    /// <summary>
    /// 攻击间隔重置
    /// </summary>
    public void ResetAttackSpace()
    {
        attackSpace = 0;
    }

    /// <summary>
    /// 获得攻击间隔倒计时
    /// </summary>
    public float GetAttackSpace()
    {
        return attackSpace;
    }

    /// <summary>
    /// 初始化最大攻击力攻击力
    /// </summary>
    public void InitMaxAttack()
    {
        // Both time values are cast to int before subtracting, so fractions of a second are
        // dropped.
        attack_max = DataBase.Instance.GetMonsterMaxAttack(enemyData.attack,GlobalData.KillBossNumb,
                                                           (int)GlobalData.PlayTime - (int)GlobalData.KillBossTime);
    }

    // 获得pvp攻击力
    public int GatActualAttack()
    {
        return attack;
    }

    // 读取最大攻击力(上限)
    public int GetMaxAttack()
    {
        return attack_max;
    }

    // 获得此敌人的分数
    public int GetEnemyScore()
    {
        return score;
    }

    // 获得掉落物ID
    public int GetDropID()
    {
        return drop_id;
    }

    //得到最大HP（上限）
    public int GetMaxHp()
    {
        return hp_max;
    }

    //初始化最大HP（上限）
    //根据击杀Boss数量和游戏时间决定最大HP（上限）
    private void InitMaxHp()
    {
        hp_max = DataBase.Instance.GetMonsterMaxHP(enemyData.hp, GlobalData.KillBossNumb,
                                                           (int)GlobalData.PlayTime - (int)GlobalData.KillBossTime);
    }

    //得到生命值
    public int GetHp()
    {
        return hp;
    }

    /// <summary>
    /// 生命恢复，恢复多少决定于最大生命值
    /// </summary>
    /// <param name="per"> per = 最大hp * 0.01 </param>
    public void ReplyHP(float per)
    {
        // per is a fraction of max HP, truncated: max 200 and per 0.1 heal 20, and the result is
        // capped at max.
        hp += (int)(GetMaxHp() * per);
        if (hp > GetMaxHp())
        {
            hp = GetMaxHp();
        }
    }

    /// <summary>
    /// 重置bullet_id
    /// </summary>
    /// <param name="_bullet_id"></param>
    public void SetBulletId(int _bullet_id)
    {
        this.bullet_id = _bullet_id;
    }

    /// <summary>
    /// 重置bullet_id
    /// </summary>
    public void ResetBulletId()
    {
        // Restores the table's bullet id after a SetBulletId override.
        this.bullet_id = GetEnemyAttribute().bullet_id;
    }
}
