/*
 * Holds a boss's stats, loaded from the boss table and scaled by bosses killed and hatch count,
 * and runs the shared boss lifecycle: spawn, damage, death, revive, shield and cut-scene cameras.
 * Update polls the camera cut-scenes first, then ticks RunFSM and the twin-boss revive timer, but
 * only while no player-side pause flag is set. Entering the ready or death state through
 * SetBossState starts a camera clip and sets PlayerManager.isReleaseSkill, which keeps Update from
 * running the state machine until UpdataCamera or the death coroutine clears it. Twin bosses
 * coordinate through the static BossManager models A and B and its isCreateBossTrans flag. SetAI
 * parses table strings into the public AI_ fields.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class BossBase : MonoBehaviour
{
    protected enum FightingMode
    {
        Fighting_Null = -1,
        Fighting_Sky = 1,
        Fighting_Ground = 2
    }

    protected enum BossFightingStage
    {
        STAGE_ONE = 0, //第一阶段
        STAGE_TWO = 1, //第二阶段
        STAGE_THREE = 2 //第三阶段
    }

    protected FightingMode m_finghtMode;
    protected BossFightingStage m_bossFinghtStage;

    protected BossData bossData;

    [HideInInspector] public int m_boss_id;            //Boss ID
    [HideInInspector] public int m_boss_hp;            //Boss 血量
    [HideInInspector] public int m_boss_speed;         //Boss 速度
    [HideInInspector] public int m_boss_attack;        //Boss 攻击
    [HideInInspector] public int m_boss_score;         //Boss 死亡掉落积分
    [HideInInspector] public int m_boss_dropId;        //Boss 死亡掉落道具
    [HideInInspector] public int m_boss_idleTime;      //Boss 待机时间
    [HideInInspector] public float m_boss_attackRate;  //Boss 攻击成长系数 
    [HideInInspector] public float m_boss_hpRate;      //Boss hp成长系数
    [HideInInspector] public int m_fuHuoTime;          //Boss 复活时间
    [HideInInspector] public int m_fuHuoHp;            //Boss 复活的血量万分比
    [HideInInspector] public bool m_isDead;            //Boss 是否死亡
    [HideInInspector] public bool m_isInvincible;      //Boss 是否无敌
    [HideInInspector] public int m_boss_max_hp;        //Boss 最大血量
    [HideInInspector] public bool m_isCloneBoss;       //Boss 是否是验证Boss
    [HideInInspector] public float m_idle_time;        //Boss 待机计时

    [HideInInspector]
    public Vector3 m_lookForDir;      //Boss 方向

    [HideInInspector] public Animator m_animator;        //Animator
    [HideInInspector] public GameRoleState m_gameState;  //Boss 状态
    [HideInInspector] public Collider m_colloder;        //Boss 碰撞
    [HideInInspector] public int BossSkillId;            //呼唤BossID
    [HideInInspector] public Vector3 m_bossStartPos;     //boss出生坐标

    public Animation cameraAnima;          //Boss入场
    public Animation cameraAnima_Death;    //Boss死亡
    public Animation cameraAnima_FuHuo;    //Boss复活
    public Camera skillCamera;             //技能摄像机

    [HideInInspector] public bool isPlayDeadAnmition;    //死亡动画是否播放
    [HideInInspector] public bool isPlayEntryAnmition;   //入场动画是否播放
    [HideInInspector] public bool isPlayFuHuoAnmition;   //复活动画是否播放

    [HideInInspector] public int m_huoQiuHitPlayerNum;  //火球撞击宝宝数量
    [HideInInspector] public int m_releaseHuoQiurNum;   //已经释放火球的枚数
    [HideInInspector] public int m_releaseJiGuangNum;   //激光释放次数
    [HideInInspector] public float m_releaseJiGuangTime;
    [HideInInspector] public bool m_releaseJiGuang;     //激光释放隧道
    [HideInInspector] public bool m_releaseShield;      //护盾释放隧道
    [HideInInspector] public float m_releaseShieldTime; //护盾释放计时
    [HideInInspector] public GameObject m_bossShield;

    protected BossSkill m_bossSkill;

    /// <summary>
    /// Set on the surviving twin by GeminiBossIsAngry; while set, GeminiBossUpdate counts
    /// m_isAngryTime in seconds up to m_fuHuoTime.
    /// </summary>
    protected bool m_isAngry;  //是否双魂暴走形态，死亡的魂就是暴走形态
    protected float m_isAngryTime;  //复活时间

    /// <summary>
    /// Accumulates across Move calls and is reset only when Move reports that its time is up.
    /// </summary>
    protected float m_speed_wait_time;    //Boss移动等待时间
    protected Vector3 move_left = new Vector3(-1, 0, 0);
    protected Vector3 move_right = new Vector3(1, 0, 0);

    protected Vector3 m_movePosition;

    // BOSS AI 数据相关定义
    [HideInInspector] public int AI_Type;       // AI类型： 1:AI1 2:AI2 3:AI3 4:AI4 5:AI5 6:AI6 ( 只有Boss3有)
    [HideInInspector] public int AI_DelaySpace; // AI技能发动CD (0 : 默认 | 单位 : 毫秒)
    [HideInInspector] public int AI_HP_Min;       // AI血量范围下限 // 万分比 (-1 : 默认)
    [HideInInspector] public int AI_HP_Max;       // AI血量范围上限 // 万分比 (-1 : 默认)
    [HideInInspector] public int[] AI_SkillArray; // AI技能列表 (数组ID为1,2,3,4,5....)
    [HideInInspector] public int[] AI_UsageFrequency; // AI技能使用频度 
    [HideInInspector] public int[] AI_UseNum;         // AI技能使用次数
    [HideInInspector] public int[] AI_Skill_State_Array; // AI技能状态集合

    /// <summary>
    /// Components are cached here, so CreateBossAttribute and BossFuHuo, which disable m_colloder,
    /// depend on Awake having run; the collider is the first one found on this object or its
    /// children.
    /// </summary>
    private void Awake()
    {
        m_bossSkill = GetComponent<BossSkill>();
        m_animator = GetComponent<Animator>();
        m_colloder = GetComponentInChildren<Collider>();

        m_gameState = new GameRoleState();
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
    }

    private void Update()
    {
        // Runs before the pause checks so cut-scene clips can finish and clear the flags that
        // pause the rest of Update.
        UpdataCamera();

        if (!PlayerManager.instance)
            return;

        if (PlayerManager.instance.isStopMove == true)
            return;

        if (PlayerManager.instance.isReleaseSkill == true)
        {
            return;
        }

        if (PlayerSkill.isUseShiKeLangSkill == true)
        {
            return;
        }

        // Empty in this class; each boss type overrides it with its own state machine.
        RunFSM(Time.deltaTime);      //Boss的状态机更新

        GeminiBossUpdate(Time.deltaTime); //双魂Boss
    }

    /// <summary>
    /// Loads the table row, scales hp, resets the death, invincibility and cut-scene flags, places
    /// the boss, enters the ready state (which starts the entry camera) and loads the first AI row.
    /// </summary>
    public virtual void CreateBossAttribute(int boss_id, Vector3 pos, Vector3 dir, bool cloneBoss = false)
    {
        m_boss_id = boss_id;

        bossData = DataBase.Instance.GetBossDataByIndex(m_boss_id);

        // The raw table hp must be stored first because GetBossMAxHp below uses m_boss_hp as its
        // base value.
        m_boss_max_hp = m_boss_hp = bossData.hp;
        // Table growth values are ten-thousandths, so 500 becomes a 0.05 increase per boss killed.
        m_boss_hpRate = bossData.hp_grow * 0.0001f;     //生命每一关增加比率 万分比
        m_boss_attack = bossData.attack;
        m_boss_attackRate = bossData.attack_grow * 0.0001f;//攻击每一关增加比率 万分比
        m_boss_speed = bossData.speed;
        m_boss_score = bossData.score;
        m_boss_dropId = bossData.drop_id;
        m_fuHuoTime = bossData.fuhuo_wait;
        m_fuHuoHp = bossData.fuhuo_hp;
        // Fixed at 3 rather than read from the table.
        m_boss_idleTime = 3;

        m_boss_max_hp = m_boss_hp = GetBossMAxHp();  //第一关普通Boss血量 第二关精英Boss血量
        m_isCloneBoss = cloneBoss;
        m_isDead = false;
        m_isInvincible = false;
        m_idle_time = 0;
        isPlayDeadAnmition = false;
        isPlayEntryAnmition = false;
        isPlayFuHuoAnmition = false;

        SetPostion(pos);
        InitRotation(dir);

        SetBossState((int)RoleState.kStateReady);
        // The collider stays off after spawning; this method never turns it back on.
        m_colloder.enabled = false;

        // Needs bossData, so it has to come after the table lookup above.
        SetAI((int)ModelIndex.kIndex1);
    }

    /// <summary>
    /// Whatever height is passed in, y is forced to -4 in local space.
    /// </summary>
    public void SetPostion(Vector3 pos)
    {
        pos.y = -4f;
        transform.localPosition = pos;
    }

    public void InitRotation(Vector3 dir)
    {
        transform.rotation = Quaternion.LookRotation(dir);
        m_lookForDir = dir;
    }

    /// <summary>
    /// Worked example: attack 200, growth 0.1, three bosses killed gives 200 × 1.3 = 260;
    /// Convert.ToInt32 rounds to the nearest integer.
    /// </summary>
    public int GetBossAttack()
    {
        // 对万分比策划方面做了更新 所以这里不再用万分比
        return System.Convert.ToInt32(m_boss_attack * (1 + m_boss_attackRate * GlobalData.KillBossNumb));
    }

    /// <summary>
    /// Uses the current m_boss_hp as its base, so calling it after damage scales the remaining hp,
    /// not the table value.
    /// </summary>
    public int GetBossMAxHp()
    {
        // 对万分比策划方面做了更新 所以这里不再用万分比
        float v = m_boss_hp * (1 + m_boss_hpRate * GlobalData.KillBossNumb);
        // Scales by (hatch count + 1) / 4: table hp 1000, growth 0.05 and two kills give 1100;
        // three hatched keeps 1100, one hatched halves it to 550.
        v = v * ((float)(GameAttribute.gameAttribute.GetCurrentHatchCount() + 1) / 4.0f);  //宝宝数量加成系数,堕入地狱抬boss血量系数

        return System.Convert.ToInt32(v);
    }

    /// <summary>
    /// Ignored while invincible; a negative value raises hp, with no cap at max hp.
    /// </summary>
    public void Injured(int _hp = 0)
    {
        if (m_isInvincible == true)   //I'm invincible
            return;

        m_boss_hp -= _hp;

        if (m_boss_hp <= 0)
            m_boss_hp = 0;

        // Only the m_isDead flag is set; state changes, drops and the death camera happen wherever
        // that flag is read.
        if (m_boss_hp <= 0)
        {
            m_isDead = true;
        }
    }

    public void DropItem()
    {
        GlobalData.Score += m_boss_score ;
        GameMountPoint.Instance.GetShowScore();    //Boss死亡时得分

        DropManager.Instance.AddDrop(m_boss_dropId, transform);                           //掉落蛋蛋
    }

    /// <summary>
    /// Once in the death state every later call is ignored, which is why BossFuHuo sets m_gameState
    /// directly before calling this.
    /// </summary>
    public virtual void SetBossState(int _state)
    {
        //死亡状态时，无法改变状态
        if (m_gameState.GetGameState() == (int)RoleState.kStateDeath) {
            return;
        }

        m_gameState.SetState(_state);
        // The animator's "State" integer is only written when the animator's object is active, but
        // the state itself is always stored.
        if (m_animator && m_animator.gameObject.activeSelf) {
            m_animator.SetInteger("State", _state);
        }

        ////进入准备状态，播放入场动画
        if (_state == (int)RoleState.kStateReady) {
            PlayCameraAnima();
        }

        ////死亡状态，播放死亡动画
        if (_state == (int)RoleState.kStateDeath) {
            PlayCameraAnimaDeath();
        }
    }

    /// <summary>
    /// 血量是否已经低于多少 百分比
    /// </summary>
    /// <param name="per">百分比</param>
    public bool IsHpLess(int per)
    {
        // per is a percentage and the test is inclusive: with max hp 2000 and per 30 the threshold
        // is 600, so hp 600 returns true.
        if (m_boss_hp <= m_boss_max_hp * (per * 0.01f))
        {
            return true;
        }

        return false;
    }

    public bool IsHpLess(int min_per, int max_per)
    {
        // Both bounds are percentages and inclusive, so min 20 and max 50 with max hp 1000 matches
        // hp 200 through 500.
        if (m_boss_hp >= m_boss_max_hp * (min_per * 0.01f) && m_boss_hp <= m_boss_max_hp * (max_per * 0.01f))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Boss移动 针对简单移动的假目标移动
    /// </summary>
    /// <param name="moveDir"></param>
    /// <param name="moveTime"></param>
    /// <returns></returns>
    public bool Move(Vector3 moveDir, int moveTime)
    {
        // moveTime is in seconds; once the accumulated time exceeds it, the method returns true,
        // resets the timer and does not move that frame.
        m_speed_wait_time += Time.deltaTime;
        if (m_speed_wait_time > moveTime)
        {
            m_speed_wait_time = 0;
            return true;
        }

        // Moves at m_boss_speed units per second along moveDir, then clamps local x to the range
        // -5 to 5.
        m_movePosition = transform.localPosition + moveDir * m_boss_speed * Time.deltaTime;

        if (m_movePosition.x <= -5f)
            m_movePosition.x = -5f;
        else if (m_movePosition.x >= 5)
            m_movePosition.x = 5;

        transform.localPosition = m_movePosition;

        return false;
    }

    /// <summary>
    /// Tweens only local x to the shield effect's x over 0.5 seconds, keeping y and z, and invokes
    /// callback when the tween completes.
    /// </summary>
    public void MoveToPlayer(UnityEngine.Events.UnityAction callback)
    {
        //移动到盾牌那
        transform.DOLocalMove(new Vector3(PlayerManager.instance.teamInfo.effectShieldPos.transform.localPosition.x, transform.localPosition.y, transform.localPosition.z), 0.5f)
            .OnComplete(delegate
            {
                if (callback != null)
                    callback();
            });
    }


    public virtual void RunFSM(float deltaTime)
    {
    }

    //播放入场动画
    protected void PlayCameraAnima()
    {
        // Parents the skill camera to the clip's transform, hides the main camera and disables
        // touch input; UpdataCamera undoes this when isPlayEntryAnmition is set.
        if (!cameraAnima || !skillCamera)
            return;
        skillCamera.transform.parent = cameraAnima.transform;
        skillCamera.transform.localPosition = Vector3.zero;  
        skillCamera.transform.localRotation = Quaternion.Euler(0, 180, 0);
        skillCamera.gameObject.SetActive(true);  
        GameManager.Instance.ShowMainCamera(false);  
        cameraAnima.Play();  
        // While isReleaseSkill is true, Update returns before RunFSM, so the boss stands still
        // during the clip.
        PlayerManager.instance.isReleaseSkill = true;
        PlayerManager.instance.anySkill = true;
        TouchController.isEnableInput = false;
        isPlayEntryAnmition = true;   
    }

    //播放死亡动画
    protected void PlayCameraAnimaDeath()
    {
        // Unlike the entry and revive clips, touch input is not disabled here, and the camera sits
        // 4 units along the clip's local z.
        if (!cameraAnima_Death || !skillCamera)
            return;
        skillCamera.transform.parent = cameraAnima_Death.transform;
        skillCamera.transform.localPosition = new Vector3(0, 0, 4);
        skillCamera.transform.localRotation = Quaternion.Euler(0, 180, 0);
        skillCamera.gameObject.SetActive(true);
        GameManager.Instance.ShowMainCamera(false);

        cameraAnima_Death.Play();
        PlayerManager.instance.isReleaseSkill = true;
        PlayerManager.instance.anySkill = true;

        isPlayDeadAnmition = true;
    }

    //播放复活动画
    protected void PlayCameraAnimaFuHuo()
    {
        if (!cameraAnima_FuHuo || !skillCamera)
            return;
        skillCamera.transform.parent = cameraAnima_FuHuo.transform;
        // Only this boss id skips the 3-unit vertical camera offset.
        if (m_boss_id == 39004)
        {
            skillCamera.transform.localPosition = new Vector3(0, 0, 6);  
        }
        else
        {
            skillCamera.transform.localPosition = new Vector3(0, 3, 6);
        }
        skillCamera.transform.localRotation = Quaternion.Euler(0, 180, 0);
        skillCamera.gameObject.SetActive(true);  
        GameManager.Instance.ShowMainCamera(false);  
        cameraAnima_FuHuo.Play();
        PlayerManager.instance.isReleaseSkill = true;
        PlayerManager.instance.anySkill = true;
        TouchController.isEnableInput = false;
        isPlayFuHuoAnmition = true;

        AudioManager.Instance.SoundPlay("sound_bird_revive");   //Boss复活
    }

    /// <summary>
    /// Each clip is ended once its normalized time passes 0.8, that is 80% through, so the
    /// remaining part plays with the main camera already back.
    /// </summary>
    public virtual void UpdataCamera()
    {
        //播放Boss入场动画
        if (isPlayEntryAnmition)
        {
            if (cameraAnima && skillCamera && cameraAnima.isPlaying &&
                cameraAnima[cameraAnima.clip.name].normalizedTime > 0.8)
            {
                skillCamera.gameObject.SetActive(false);
                if (PlayerManager.instance != null)
                {
                    PlayerManager.instance.isReleaseSkill = false;
                    PlayerManager.instance.anySkill = false;
                }
                TouchController.isEnableInput = true;
                GameManager.Instance.ShowMainCamera(true);

                //如果玩家已死，停止后面动作
                if (PlayerManager.instance.teamInfo.teamCharacterInfo[0].level == 0 &&
                    PlayerManager.instance.teamInfo.teamCharacterInfo[1].level == 0 &&
                    PlayerManager.instance.teamInfo.teamCharacterInfo[2].level == 0)
                {
                    // Reached only when team members 0, 1 and 2 all have level 0: every member
                    // then takes 999999 damage and is reported through OnEggDie, and isStopMove
                    // stops further boss updates.
                    for (int i = 0; i < PlayerManager.instance.teamInfo.teamCharacterInfo.Length; i++)
                    {
                        PlayerManager.instance.teamInfo.teamCharacterInfo[i].Injured(999999, 0);
                        GameManager.Instance.playerManager.OnEggDie(
                            PlayerManager.instance.teamInfo.teamCharacterInfo[i].hero_id);
                    }

                    PlayerManager.instance.isStopMove = true;
                }

                isPlayEntryAnmition = false;
            }
        }

        //播放Boss死亡动画
        if (isPlayDeadAnmition)
        {
            if (cameraAnima_Death && skillCamera && cameraAnima_Death.isPlaying &&
                cameraAnima_Death[cameraAnima_Death.clip.name].normalizedTime > 0.8)
            {
                skillCamera.gameObject.SetActive(false);
                // Ending the death clip removes the boss's skills, spawns the boss transition at
                // its position and counts the kill.
                m_bossSkill.RemoveSkill();
                GameManager.Instance.ShowMainCamera(true);   //关闭镜头

                GameManager.Instance.infiniteObjectGenerator.CreateBossTrans(transform.localPosition);

                // This count feeds the growth terms in GetBossAttack and GetBossMAxHp, so later
                // bosses come out stronger.
                GlobalData.KillBossNumb++;     //杀掉的boss数量

                // isReleaseSkill stays set here, so the state machine remains paused for three
                // more seconds until WaitDeadOperation clears it.
                StartCoroutine(WaitDeadOperation(3));
                isPlayDeadAnmition = false;
            }
        }       

        //播放Boss复活动画
        if (isPlayFuHuoAnmition)
        {
            if (cameraAnima_FuHuo && skillCamera && cameraAnima_FuHuo.isPlaying &&
                cameraAnima_FuHuo[cameraAnima_FuHuo.clip.name].normalizedTime > 0.8)
            {
                skillCamera.gameObject.SetActive(false);
                if (PlayerManager.instance != null)
                {
                    PlayerManager.instance.isReleaseSkill = false;
                    PlayerManager.instance.anySkill = false;
                }
                TouchController.isEnableInput = true;
                GameManager.Instance.ShowMainCamera(true);

                isPlayFuHuoAnmition = false;
            }
        }
    }

    /// <summary>
    /// After the delay, player skills and input are re-enabled; for twin bosses both static models
    /// are destroyed and their references cleared.
    /// </summary>
    IEnumerator WaitDeadOperation(float time)
    {
        yield return new WaitForSeconds(time);

        if (PlayerManager.instance != null)
        {
            PlayerManager.instance.isReleaseSkill = false;
            PlayerManager.instance.anySkill = false;
        }
        TouchController.isEnableInput = true;

        if (m_isCloneBoss)
        {
            Destroy(BossManager.s_bossModel_A);
            BossManager.s_bossModel_A = null;
            Destroy(BossManager.s_bossModel_B);
            BossManager.s_bossModel_B = null;
        }
    }


    /// <summary>
    /// Boss子类
    /// </summary>
    //Boss 普通攻击
    public virtual void AddBullet_Attack()
    {

    }
    //Boss 势逼人普通攻击
    public virtual void AddBullet_SanLianJi()
    {
    }
    
    //Boss 技能添加子弹
    public virtual void AddBullet_Skill()
    {
        // The base versions only count releases, so overrides that do not call base leave these
        // counters unchanged.
        m_releaseJiGuangNum++;
    }

    //Boss 落下火球
    public virtual void AddBullet_LuoHuoQiu()
    {
        m_releaseHuoQiurNum++;
    }

    /// <summary>
    /// Boss复活
    /// </summary>
    public void BossFuHuo()
    {
        // Clears the death, invincibility and cut-scene flags and leaves the collider off, as a
        // fresh spawn does.
        isPlayDeadAnmition = false;
        isPlayEntryAnmition = false;
        isPlayFuHuoAnmition = false;
        m_isDead = false;
        m_isInvincible = false;
        m_idle_time = 0;
        m_colloder.enabled = false;

        //生命恢复
        float per = m_fuHuoHp * 0.0001f;
        // m_fuHuoHp is in ten-thousandths of max hp: 5000 with max hp 2000 restores 1000.
        m_boss_hp = System.Convert.ToInt32(m_boss_max_hp * per);

        // Setting the stored state directly first takes it out of death, so the SetBossState call
        // that follows is not blocked and reaches the animator.
        m_gameState.SetState(IBoss.FUHUO);
        SetBossState(IBoss.FUHUO);

        // The revive effect comes from the effect pool, is tipped -90 degrees about x and goes
        // back to the pool after 2 seconds.
        GameObject effect = LoadTools.CreatePoolPrefab(GlobalData.EffectPoolName, "tx_boss_fuhuo", transform.position, null);
        effect.transform.Rotate(new Vector3(-90, 0, 0));
        LoadTools.DestroyPoolPrefab(GlobalData.EffectPoolName, effect, 2);
    }


    /// <summary>
    /// Boss开启护盾
    /// </summary>
    public void BossShield()
    {
        // Invincibility lasts 10 seconds, matching the timer given to EffectShield; each call
        // starts its own WaitShield, and whichever finishes first clears it.
        m_isInvincible = true;//开启护盾  boss无敌
        Vector3 sp = transform.position;
        sp.y += 5.0f;
        m_bossShield = LoadTools.CreatePrefab("ItemPrefabs/tx_boss_shield", sp, GameMountPoint.Instance.m_effectTargetPoint);
        m_bossShield.name = "BossShield";
        if (m_bossShield.GetComponent<EffectShield>())
        {
            EffectShield eff = m_bossShield.GetComponent<EffectShield>();
            eff.SetTime(10.0f);
            eff.SetTransform(transform);
        }
        StartCoroutine(WaitShield(10));
    }

    IEnumerator WaitShield(int time)
    {
        yield return new WaitForSeconds(time);
        m_isInvincible = false;    //关闭护盾 boss恢复无敌
    }
    /// <summary>
    /// Boss 技能回调函数,开始呼唤技能
    /// </summary>
    public void HelpBoss()
    {
        // BossSkillId must be set before this callback fires, because it is passed straight to
        // BossSkill.BossCallHelp.
        m_bossSkill.BossCallHelp(BossSkillId);
    }

    /// <summary>
    /// 双魂Boss，A死亡 or B死亡
    /// </summary>
    public bool GeminiBossDead()
    {
        // Applies only to twin bosses, and returns true only when both static models exist and
        // both are dead.
        if (!m_isCloneBoss)
            return false;

        // The static flag lets the first twin that sees both dead run the end sequence, so the
        // drop, kill count and transition happen once per pair.
        if (BossManager.isCreateBossTrans == true)
        {
            return false;
        }

        if (BossManager.s_bossModel_A != null &&
            BossManager.s_bossModel_B != null &&
            BossManager.s_bossModel_A.GetComponent<BossBase>().m_isDead &&
            BossManager.s_bossModel_B.GetComponent<BossBase>().m_isDead)
        {
            BossManager.isCreateBossTrans = true;
            m_bossSkill.RemoveSkill();
            DropItem();

            GameManager.Instance.infiniteObjectGenerator.CreateBossTrans(transform.localPosition);

            StartCoroutine(WaitDeadOperation(3));

            GlobalData.KillBossNumb++;     //杀掉的boss数量

            //Boss2关结束，隐藏UI显示
            Pad_BossUI.Instance.BossDeadResultPlayWarningAndValue();

            return true;
        }
        
        return false;
    }

    //双魂Boss，是否暴走
    public bool GeminiBossIsAngry()
    {
        // Checks A first: if A is dead, B is marked angry and the method returns without looking
        // at B's death; otherwise B is cleared and the same test runs for B and A.
        if (BossManager.s_bossModel_A != null && BossManager.s_bossModel_B != null)
        {
            if (BossManager.s_bossModel_A.GetComponent<BossBase>().m_isDead)
            {
                //A死亡，B暴走
                bool isB = BossManager.s_bossModel_B.GetComponent<BossBase>().m_isAngry;
                //进入暴走，才显示技能CD
                if (!isB)
                    Pad_BossUI.Instance.m_bossBlood[0].Relive(m_fuHuoTime);
                
                BossManager.s_bossModel_B.GetComponent<BossBase>().m_isAngry = true;
                return true;
            }
            else
            {
                // When neither twin is dead, both angry flags end up cleared.
                BossManager.s_bossModel_B.GetComponent<BossBase>().m_isAngry = false;
            }

            if (BossManager.s_bossModel_B.GetComponent<BossBase>().m_isDead)
            {
                //B死亡，A不死亡
                bool isA = BossManager.s_bossModel_A.GetComponent<BossBase>().m_isAngry;
                if (!isA)
                    Pad_BossUI.Instance.m_bossBlood[1].Relive(m_fuHuoTime);
                
                BossManager.s_bossModel_A.GetComponent<BossBase>().m_isAngry = true;
                return true;
            }
            else
            {
                BossManager.s_bossModel_A.GetComponent<BossBase>().m_isAngry = false;
            }
        }
        return false;
    }

    //双魂BossA Or B，死亡复活
    void GeminiBossDeadFuHuo()
    {
        // Revives at most one twin per call, A first, loading AI row kIndex3 for A and kIndex1 for
        // B.
        if (BossManager.s_bossModel_A != null && BossManager.s_bossModel_B != null)
        {
            if (BossManager.s_bossModel_A.GetComponent<BossBase>().m_isDead)
            {
                //A死亡，复活A状态
                BossManager.s_bossModel_A.GetComponent<BossBase>().BossFuHuo();
                BossManager.s_bossModel_A.GetComponent<BossBase>().SetAI((int)ModelIndex.kIndex3);
            }
            else if (BossManager.s_bossModel_B.GetComponent<BossBase>().m_isDead)
            {
                //B死亡，复活B状态
                BossManager.s_bossModel_B.GetComponent<BossBase>().BossFuHuo();
                BossManager.s_bossModel_B.GetComponent<BossBase>().SetAI((int)ModelIndex.kIndex1);
            }
        }
    }

    /// <summary>
    /// 双魂Boss中一死一活，处于暴走状态，成功复活后，对两个魂进行更新记时
    /// </summary>
    public void GeminiBossUpdate(float delaTime)
    {
        // Runs for each twin instance, but only the one whose m_isAngry is set advances the
        // countdown; since Update calls it after the pause checks, the countdown halts during
        // cut-scenes.
        if (!m_isCloneBoss)
            return;

        if (m_isAngry)
        {
            m_isAngryTime += delaTime;

            // The remaining time is cast to int, so with m_fuHuoTime 10 and 3.7 seconds elapsed
            // both bars show 6.
            Pad_BossUI.Instance.m_bossBlood[0].SetReliveCD((int)(m_fuHuoTime - m_isAngryTime));
            Pad_BossUI.Instance.m_bossBlood[1].SetReliveCD((int)(m_fuHuoTime - m_isAngryTime));

            // Once elapsed time exceeds m_fuHuoTime, the timer resets and the dead twin is
            // revived.
            if (m_isAngryTime > m_fuHuoTime)
            {
                m_isAngry = false;
                m_isAngryTime = 0;
                GeminiBossDeadFuHuo();
            }
        }
    }

    public void SetAI(int ai_num)
    {
        // Picks table row 1 to 4; any other value leaves the current AI fields untouched.
        if(ai_num == 1)
            SetAI(bossData.AI1_type, bossData.AI1_attackspace, bossData.AI1_hp_range, bossData.AI1_skill_array, bossData.AI1_skill_weigth, bossData.AI1_skill_num);

        if (ai_num == 2)
            SetAI(bossData.AI2_type, bossData.AI2_attackspace, bossData.AI2_hp_range, bossData.AI2_skill_array, bossData.AI2_skill_weigth, bossData.AI2_skill_num);

        if (ai_num == 3)
            SetAI(bossData.AI3_type, bossData.AI3_attackspace, bossData.AI3_hp_range, bossData.AI3_skill_array, bossData.AI3_skill_weigth, bossData.AI3_skill_num);

        if (ai_num == 4)
            SetAI(bossData.AI4_type, bossData.AI4_attackspace, bossData.AI4_hp_range, bossData.AI4_skill_array, bossData.AI4_skill_weigth, bossData.AI4_skill_num);
    }

    /// <summary>
    /// Every field is reset to its default first, so a string of "0" leaves that field at -1 or
    /// null.
    /// </summary>
    public void SetAI(int aiType, int ai_space, string hp_range, string skill_index, string skill_weigth, string skill_num)
    {
        AI_Type = aiType;
        // Milliseconds become whole seconds by rounding to nearest: 1400 gives 1, 1600 gives 2,
        // anything under 500 gives 0.
        AI_DelaySpace = System.Convert.ToInt32(ai_space * 0.001F);   // 毫秒转为秒

        AI_HP_Min = -1;
        AI_HP_Max = -1;
        AI_SkillArray = null;
        AI_UsageFrequency = null;
        AI_UseNum = null;
        AI_Skill_State_Array = null;

        // 血量范围
        if (!hp_range.Equals("0"))
        {
            // Expects "min;max" in one string, for example "3000;7000"; a string without a second
            // value throws, as does any non-numeric part.
            string[] hpRange = hp_range.Split(';');
            AI_HP_Min = System.Convert.ToInt32(hpRange[0]);
            AI_HP_Max = System.Convert.ToInt32(hpRange[1]);
        }
        
        // 技能列表
        if (!skill_index.Equals("0"))
        {
            string[] skillArray = skill_index.Split(';');
            AI_SkillArray = new int[skillArray.Length];
            // Both arrays start with the same ids; only the state array is rewritten, so
            // AI_SkillArray keeps the raw ids while AI_Skill_State_Array holds state values.
            AI_Skill_State_Array = new int[skillArray.Length];
            for (int i = 0; i < skillArray.Length; i++)
            {
                AI_SkillArray[i] = System.Convert.ToInt32(skillArray[i]);
                AI_Skill_State_Array[i] = System.Convert.ToInt32(skillArray[i]);
            }
            ChangeId_To_RoleState(AI_Skill_State_Array);
        }

        // 技能使用频度
        if (!skill_weigth.Equals("0"))
        {
            // Weights and use counts are parsed the same way and are not checked against the skill
            // list length.
            string[] skillFrequency = skill_weigth.Split(';');
            AI_UsageFrequency = new int[skillFrequency.Length];
            for (int i = 0; i < skillFrequency.Length; i++)
            {
                AI_UsageFrequency[i] = System.Convert.ToInt32(skillFrequency[i]);
            }
        }

        // 技能使用次数
        if (!skill_num.Equals("0"))
        {
            string[] skillNum = skill_num.Split(';');
            AI_UseNum = new int[skillNum.Length];
            for (int i = 0; i < skillNum.Length; i++)
            {
                AI_UseNum[i] = System.Convert.ToInt32(skillNum[i]);
            }
        }
    }

    /// <summary>
    /// Rewrites skill ids in place to state values; ids in none of the lists stay unchanged, and
    /// because the replacement values match no id in a later list, each element changes at most
    /// once.
    /// </summary>
    void ChangeId_To_RoleState(int[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == 131002 || array[i] == 131006 || array[i] == 133101)       //陨石
            {
                array[i] = 1;
            }


            if (array[i] == 131001 || array[i] == 131005 || array[i] == 133001 || array[i] == 133003)   //追逐
            {
                array[i] = 15;
            }

            if (array[i] == 131003 || array[i] == 131007 || array[i] == 131008 || array[i] == 132001 || array[i] == 132002 || array[i] == 133004 || array[i] == 133103)  //激光
            {
                array[i] = 16;
            }

            if (array[i] == 131004 || array[i] == 132004 || array[i] == 132005 || array[i] == 133102)   //票子
            {
                array[i] = 11;
            }

            if (array[i] == 132003 || array[i] == 133002)            // 护盾
            {
                array[i] = 98;
            }
        }
    }
}
