/*
 * Drives one of the two Gemini bosses as a per-frame state machine on top of BossBase.
 * CreateBossAttribute starts it in stage one. SetBossState pushes each new state into the animator
 * and starts the matching camera clip, and RunFSM moves on when an animation finishes or a timer
 * runs out. When its death animation ends in stage one, it spawns boss 39004 through BossManager
 * into the B slot and then parks itself in the Entrance state, which RunFSM skips. UpdataCamera
 * hands control back from the skill camera once each camera clip passes 80% of its length, and the
 * AddBullet overrides fire the attacks through m_bossSkill.
 */
using UnityEngine;
using DG.Tweening;

// A-灵魂轰炸机
public class BossGeminiA : BossBase {
    /// <summary>
    /// Set true once MoveToPlayer has been started for the current pursuit move, so the call is
    /// made a single time instead of every frame; cleared each time the idle delay runs out.
    /// </summary>
    private bool isEnter;
    /// <summary>
    /// Recomputed from IsHpLess(0, 39) each time the idle delay runs out; when true, the move
    /// states chase the player with MoveToPlayer instead of sliding with Move.
    /// </summary>
    private bool isPursuitPlayer;           // 是否追踪玩家
    #region Override Function
    /// <summary>
    /// Base setup runs first, then the Y tween starts; m_bossStartPos is read right after the tween
    /// is started, so it holds the position at that moment rather than where the tween ends.
    /// </summary>
    public override void CreateBossAttribute(int boss_id, Vector3 pos, Vector3 dir, bool cloneBoss = false) {
        base.CreateBossAttribute(boss_id, pos, dir, cloneBoss);
        this.transform.DOLocalMoveY(0, 0.25f);
        m_finghtMode = FightingMode.Fighting_Null;
        // Stage one is the condition RunFSM checks before spawning the clone on death; RunFSM
        // switches to stage two right after that spawn.
        m_bossFinghtStage = BossFightingStage.STAGE_ONE;
        m_bossStartPos = this.transform.localPosition;
        isEnter = false;
    }

    /// <summary>
    /// Every request is ignored once the state is DEAD, so death is final through this method;
    /// RunFSM later leaves DEAD with m_gameState.SetState directly, which skips this guard and the
    /// animator update.
    /// </summary>
    public override void SetBossState(int _state) {
        if (m_gameState.GetGameState() == IBoss.DEAD)
            return;

        m_gameState.SetState(_state);
        // The animator follows the FSM through the integer State parameter; with an inactive
        // animator object only the logical state changes.
        if (m_animator && m_animator.gameObject.activeSelf) {
            // 间奏开始的时候是等待动作
            if (_state == IBoss.SUM_END)
            {
                m_animator.SetInteger("State", IBoss.ATTACK_READY);
            }
            else
            {
                m_animator.SetInteger("State", _state);
            }
        }
        // Camera clips start only on these three transitions; UpdataCamera watches their progress
        // and restores the main camera.
        if (_state == IBoss.BORN)
        {
            PlayCameraAnima();
        }
        if (_state == IBoss.DEAD)
        {
            PlayCameraAnimaDeath();
        }

        if (_state == IBoss.FUHUO)
        {
            PlayCameraAnimaFuHuo();
        }
    }

    public override void RunFSM(float deltaTime) {
        // Entrance is the parking state set after the death animation, so once it is reached
        // nothing more runs for this boss.
        if (m_gameState.GetGameState() == IBoss.Entrance)
            return;

        switch (m_gameState.GetGameState())
        {
            case IBoss.DEAD:		// 死亡状态
                // The collider is switched off on every DEAD frame, so the dying boss takes no
                // more hits while the animation plays.
                m_colloder.enabled = false;
                // 死亡动作播放结束
                if (LoadTools.AnimatorPlayEnd(m_animator, "Dead"))
                {
                    // 生成克隆体
                    if (!isPlayDeadAnmition && m_bossFinghtStage == BossFightingStage.STAGE_ONE)
                    {
                        // The clone spawns only if isPlayDeadAnmition is already false when the
                        // Dead animation ends and the stage is still one. It is placed at local
                        // (0, 0, 60) under this boss's parent, facing the same way, and switching
                        // the stage to two stops a second spawn.
                        BossManager.AddCloneBossModel(39004, new Vector3(0, 0, 60), m_lookForDir, this.transform.parent, true);
                        m_bossFinghtStage = BossFightingStage.STAGE_TWO;
                        SetAI(3);
                    }

                    // 删除护盾
                    if (m_bossShield != null) {
                        // Any shield object is destroyed and its reference cleared, so later null
                        // checks see it as gone.
                        Destroy(m_bossShield);
                        m_bossShield = null;
                    }

                    // 切换死亡循环
                    m_gameState.SetState(IBoss.Entrance);
                }
                break;
            case IBoss.HIT:
                // 受击播放结束
                if (LoadTools.AnimatorPlayEnd(m_animator, "Hit")) {
                    // Returns to the state that was active before the hit, going through
                    // SetBossState so the animator and the camera hooks update too.
                    SetBossState(m_gameState.GetLastState());
                }
                break;
            default:
                // Stages one and two behave the same; GeminiBossIsAngry runs every frame before
                // the inner switch reads m_isAngry.
                if (m_bossFinghtStage == BossFightingStage.STAGE_ONE || m_bossFinghtStage == BossFightingStage.STAGE_TWO) {
                    GeminiBossIsAngry();
                    switch (m_gameState.GetGameState())
                    {
                        case IBoss.BORN:
                            if (LoadTools.AnimatorPlayEnd(m_animator, "ChuChang"))
                            {
                                SetBossState(IBoss.ATTACK_READY);
                                // The collider is enabled only after the ChuChang clip ends, so
                                // the boss cannot be hit while it appears; the FuHuo case below
                                // does the same.
                                m_colloder.enabled = true;
                            }
                            break;
                        case IBoss.FUHUO:
                            if (LoadTools.AnimatorPlayEnd(m_animator, "FuHuo"))
                            {
                                SetBossState(IBoss.ATTACK_READY);
                                m_colloder.enabled = true;
                            }
                            break;
                        case IBoss.ATTACK_READY:	// 待命状态
                            // Frame time builds up in m_idle_time; with AI_DelaySpace 2 and 0.02 s
                            // frames, the decision is made on the 100th frame and the timer starts
                            // again from zero.
                            m_idle_time += deltaTime;
                            // 超过延迟间隔
                            if (m_idle_time >= AI_DelaySpace) {
                                m_idle_time = 0;
                                if (!m_isAngry) {
                                    // When calm the boss only moves: a 50 percent roll picks left
                                    // or right, and the move state chooses a skill when the move
                                    // ends.
                                    SetBossState(MyRand.GetRandom(50) ? IBoss.MOVE_LEFT : IBoss.MOVE_RIGHT);
                                }
                                else
                                {
                                    // SetAI(4) is applied before the pick and is replaced by
                                    // SetAI(2) below when pursuit turns on.
                                    SetAI(4);
                                    // 按照概率添加状态
                                    if (AI_UsageFrequency != null)
                                    {
                                        // The three arrays are used by the same index: if the
                                        // weighted roll returns 1, the skill id AI_SkillArray[1]
                                        // goes with the state AI_Skill_State_Array[1], so the
                                        // arrays need matching lengths. Without weights, index 0
                                        // is used.
                                        var index = MyRand.GetRandomWeightArray(AI_UsageFrequency, 100);
                                        BossSkillId = AI_SkillArray[index];
                                        var state = AI_Skill_State_Array[index];
                                        SetBossState(state);
                                    }
                                    else
                                    {
                                        BossSkillId = AI_SkillArray[0];
                                        var state = AI_Skill_State_Array[0];
                                        SetBossState(state);
                                    }
                                }

                                // Pursuit is judged after the choice, so it only changes how the
                                // move states behave; clearing isEnter lets the next pursuit start
                                // a new MoveToPlayer.
                                isEnter = false;
                                isPursuitPlayer = IsHpLess(0, 39);
                                if (isPursuitPlayer)
                                {
                                    SetAI(2);
                                }
                            }
                            break;
                        case IBoss.MOVE_LEFT:
                            if (isPursuitPlayer)
                            {
                                if (isEnter == false)
                                {
                                    // MoveToPlayer is started once, and its callback picks the
                                    // skill when it runs, using the same weighted choice as the
                                    // idle branch.
                                    MoveToPlayer(() => {
                                        if (AI_UsageFrequency != null)
                                        {
                                            var index = MyRand.GetRandomWeightArray(AI_UsageFrequency, 100);
                                            BossSkillId = AI_SkillArray[index];
                                            var state = AI_Skill_State_Array[index];
                                            SetBossState(state);
                                        }
                                        else
                                        {
                                            BossSkillId = AI_SkillArray[0];
                                            var state = AI_Skill_State_Array[0];
                                            SetBossState(state);
                                        }
                                    });
                                    isEnter = true;
                                }
                            }
                            else if (Move(move_left, 1)) {
                                // 按照概率添加状态
                                if (AI_UsageFrequency != null)
                                {
                                    // Move is polled every frame, and the skill is chosen only on
                                    // the frame it returns true.
                                    var index = MyRand.GetRandomWeightArray(AI_UsageFrequency, 100);
                                    BossSkillId = AI_SkillArray[index];
                                    var state = AI_Skill_State_Array[index];
                                    SetBossState(state);
                                }
                                else
                                {
                                    BossSkillId = AI_SkillArray[0];
                                    var state = AI_Skill_State_Array[0];
                                    SetBossState(state);
                                }
                            }
                            break;
                        case IBoss.MOVE_RIGHT:
                            if (isPursuitPlayer)
                            {
                                if (isEnter == false)
                                {
                                    // Same single MoveToPlayer call and skill-choosing callback as
                                    // in MOVE_LEFT.
                                    MoveToPlayer(() => {
                                        if (AI_UsageFrequency != null)
                                        {
                                            var index = MyRand.GetRandomWeightArray(AI_UsageFrequency, 100);
                                            BossSkillId = AI_SkillArray[index];
                                            var state = AI_Skill_State_Array[index];
                                            SetBossState(state);
                                        }
                                        else
                                        {
                                            BossSkillId = AI_SkillArray[0];
                                            var state = AI_Skill_State_Array[0];
                                            SetBossState(state);
                                        }
                                    });
                                    isEnter = true;
                                }
                            }
                            else if (Move(move_right, 1)) {
                                // Same weighted skill choice as the left move, made on the frame
                                // Move returns true.
                                if (AI_UsageFrequency != null)
                                {
                                    var index = MyRand.GetRandomWeightArray(AI_UsageFrequency, 100);
                                    BossSkillId = AI_SkillArray[index];
                                    var state = AI_Skill_State_Array[index];
                                    SetBossState(state);
                                }
                                else
                                {
                                    BossSkillId = AI_SkillArray[0];
                                    var state = AI_Skill_State_Array[0];
                                    SetBossState(state);
                                }
                            }
                            break;
                        case IBoss.ATTACK_1: // 攻击状态
                            // Each attack or skill state waits until its named clip ends, then
                            // returns to ATTACK_READY to wait out the idle delay again.
                            if (LoadTools.AnimatorPlayEnd(m_animator, "Attack")) {
                                SetBossState(IBoss.ATTACK_READY);
                            }
                            break;
                        case IBoss.ATTACK_3: // 攻击状态
                            if (LoadTools.AnimatorPlayEnd(m_animator, "SanLianji")) {
                                SetBossState(IBoss.ATTACK_READY);
                            }
                            break;
                        case IBoss.SUM_END: // 间奏结束 重新开始
                            // SUM_END sets the animator to the ATTACK_READY value (see
                            // SetBossState), so it waits for the Idle clip; after going back to
                            // ATTACK_READY it calls HelpBoss.
                            if (LoadTools.AnimatorPlayEnd(m_animator, "Idle")) {
                                SetBossState(IBoss.ATTACK_READY);

                                HelpBoss();
                            }
                            break;
                        case IBoss.SKILL_1: // 技能状态
                            if (LoadTools.AnimatorPlayEnd(m_animator, "LuoHuoQiu"))
                            {
                                SetBossState(IBoss.ATTACK_READY);
                            }
                            break;
                    }
                }
                else if (m_bossFinghtStage == BossFightingStage.STAGE_THREE) {

                }
                break;
        }
    }

    /// <summary>
    /// Polled to hand control back after each camera clip; each block waits until its clip is
    /// playing and past 0.8 normalized time, and runs once because it clears its own flag.
    /// </summary>
    public override void UpdataCamera()
    {
        // 入场镜头动画播放完成
        if (isPlayEntryAnmition && cameraAnima && skillCamera && cameraAnima.isPlaying && cameraAnima[cameraAnima.clip.name].normalizedTime > 0.8f)
        {
            // 关闭技能相机
            skillCamera.gameObject.SetActive(false);
            // 打开主相机
            GameManager.Instance.ShowMainCamera(true);
            // The player's skill flags and touch input are released here, giving control back to
            // the player.
            if (PlayerManager.instance != null)
            {
                PlayerManager.instance.isReleaseSkill = false;
                PlayerManager.instance.anySkill = false;
            }
            TouchController.isEnableInput = true;

            // AA 入场复活, 所有角色死亡, 只会召唤A
            if (PlayerManager.instance.teamInfo.teamCharacterInfo[0].level == 0 &&
                PlayerManager.instance.teamInfo.teamCharacterInfo[1].level == 0 &&
                PlayerManager.instance.teamInfo.teamCharacterInfo[2].level == 0)
            {
                // When team slots 0, 1 and 2 all have level 0, every team member takes 999999
                // damage and is reported through OnEggDie, and player movement stops; three slots
                // are read, so the team array needs at least three entries.
                for (int i = 0; i < PlayerManager.instance.teamInfo.teamCharacterInfo.Length; i++)
                {
                    PlayerManager.instance.teamInfo.teamCharacterInfo[i].Injured(999999, 0);
                    GameManager.Instance.playerManager.OnEggDie(PlayerManager.instance.teamInfo.teamCharacterInfo[i].hero_id);
                }
                PlayerManager.instance.isStopMove = true;
            }

            isPlayEntryAnmition = false;
        }

        if (isPlayDeadAnmition && cameraAnima_Death && skillCamera && cameraAnima_Death.isPlaying && cameraAnima_Death[cameraAnima_Death.clip.name].normalizedTime > 0.8f) {
            // 关闭技能相机
            skillCamera.gameObject.SetActive(false);
            // 打开主相机
            GameManager.Instance.ShowMainCamera(true);
            isPlayDeadAnmition = false;

            // Input and skill flags come back only when GeminiBossDead returns false; otherwise
            // they stay as they were during the death clip.
            if (GeminiBossDead() == false)
            {
                if (PlayerManager.instance != null)
                {
                    PlayerManager.instance.isReleaseSkill = false;
                    PlayerManager.instance.anySkill = false;
                }
                TouchController.isEnableInput = true;
            }
            
        }

        if (isPlayFuHuoAnmition && cameraAnima_FuHuo && skillCamera && cameraAnima_FuHuo.isPlaying && cameraAnima_FuHuo[cameraAnima_FuHuo.clip.name].normalizedTime > 0.8f)
        {
            // 关闭技能相机
            skillCamera.gameObject.SetActive(false);
            // Same hand-back as the other blocks, except input is released before the main camera
            // is shown.
            if (PlayerManager.instance != null)
            {
                PlayerManager.instance.isReleaseSkill = false;
                PlayerManager.instance.anySkill = false;
            }
            TouchController.isEnableInput = true;
            // 打开主相机
            GameManager.Instance.ShowMainCamera(true);
            isPlayFuHuoAnmition = false;
        }
    }

    public override void AddBullet_Attack() {
        base.AddBullet_Attack();
        // Fires with the value from GetBossAttack after the base handler has run, then plays the
        // sound.
        m_bossSkill.UseBulletOne(GetBossAttack());
        AudioManager.Instance.SoundPlay("sound_xiaozi_1zidan");
    }

    public override void AddBullet_SanLianJi()
    {
        base.AddBullet_SanLianJi();
        m_bossSkill.UseBulletThree(GetBossAttack());
        AudioManager.Instance.SoundPlay("sound_xiaozi_3zidan");
    }

    /// <summary>
    /// Adds nothing beyond the base handler.
    /// </summary>
    public override void AddBullet_Skill() {
        base.AddBullet_Skill();
    }

    public override void AddBullet_LuoHuoQiu()
    {
        base.AddBullet_LuoHuoQiu();
        // The warning is aimed at the world position of the player's effectShieldPos at the moment
        // this runs, with the attack value and 4 passed through.
        m_bossSkill.UseSkillLuoHuoQiuWarning(PlayerManager.instance.teamInfo.effectShieldPos.transform.position, GetBossAttack(), 4);
    }
    #endregion    
}
