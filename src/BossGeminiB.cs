/*
 * Drives the second Gemini boss, which starts in stage two and supports the boss held in
 * BossManager.s_bossModel_A. Before the state switch, RunFSM advances two timers each frame. One
 * is a 40 second shield window opened by AddBullet_Attack, which also shields boss A; the other is
 * a 6 second window on m_releaseJiGuang. When calm, the idle branch prefers skill 0 while the
 * shield window is closed and boss A is alive, then skill 1 while the JiGuang count is under
 * AI_UseNum[1]; when angry it uses the weighted pick. When its entry camera clip ends, it revives
 * boss A if A is dead.
 */
using UnityEngine;
using DG.Tweening;

// B-巨炮武神
public class BossGeminiB : BossBase {

    /// <summary>
    /// Starts in stage two with both windows closed, their timers at zero and the JiGuang count at
    /// zero.
    /// </summary>
    public override void CreateBossAttribute(int boss_id, Vector3 pos, Vector3 dir, bool cloneBoss = false) {
        base.CreateBossAttribute(boss_id, pos, dir, cloneBoss);
        this.transform.DOLocalMoveY(0, 0.25f);
        m_bossFinghtStage = BossFightingStage.STAGE_TWO;
        m_releaseJiGuangNum = 0;
        m_releaseJiGuangTime = 0.0f;
        m_releaseJiGuang = false;

        m_releaseShield = false;
        m_releaseShieldTime = 0.0f;
    }

    /// <summary>
    /// Same DEAD guard as boss A; there is no Entrance step here, so DEAD stays the final state.
    /// </summary>
    public override void SetBossState(int _state) {
        if (m_gameState.GetGameState() == IBoss.DEAD)
            return;

        m_gameState.SetState(_state);
        if (m_animator && m_animator.gameObject.activeSelf)
        {
            m_animator.SetInteger("State", _state);
        }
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

        // Runs every frame before the timers and the switch, ahead of the m_isAngry read in
        // ATTACK_READY.
        GeminiBossIsAngry();

        if (m_releaseShield)
        {
            // The window is counted from the frame m_releaseShield is set; after more than 40 s it
            // closes and the JiGuang count resets to 0, so skill 1 can be chosen again up to
            // AI_UseNum[1] times.
            m_releaseShieldTime += deltaTime;
            if (m_releaseShieldTime > 40.0f)
            {
                m_releaseShield = false;
                m_releaseJiGuangNum = 0;
                m_releaseShieldTime = 0.0f;
            }
            
        }

        if (m_releaseJiGuang && m_releaseJiGuangNum < 3)
        {
            // The timer only advances while the count is below 3; once it passes 6 s the flag is
            // cleared, which lets the idle branch consider skill 1 again.
            m_releaseJiGuangTime += deltaTime;
            if (m_releaseJiGuangTime > 6.0f)
            {
                m_releaseJiGuang = false;
            }
        }
        switch (m_gameState.GetGameState())
        {
            case IBoss.DEAD:		// 死亡状态
                // The collider is switched off while dead, so no more hits land during the Dead
                // clip.
                m_colloder.enabled = false;
                // 死亡动作播放结束
                if (LoadTools.AnimatorPlayEnd(m_animator, "Dead"))
                {
                }
                break;
            case IBoss.HIT:
                // 受击播放结束
                if (LoadTools.AnimatorPlayEnd(m_animator, "Hit"))
                {
                    SetBossState(m_gameState.GetLastState());
                }
                break;
            case IBoss.BORN:
                if (LoadTools.AnimatorPlayEnd(m_animator, "ChuChang"))
                {
                    SetBossState(IBoss.ATTACK_READY);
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
                m_idle_time += deltaTime;
                // 超过延迟间隔
                if (m_idle_time >= AI_DelaySpace)
                {
                    m_idle_time = 0;
                    if (!m_isAngry)
                    {
                        SetAI(1);
                        // Skill 0 is chosen only when no shield window is open and boss A exists
                        // and is alive; with A dead, the choice falls through to skill 1 or back
                        // to waiting.
                        if (!m_releaseShield && BossManager.s_bossModel_A != null && !BossManager.s_bossModel_A.GetComponent<BossBase>().m_isDead)
                        {
                            BossSkillId = AI_SkillArray[0];
                            var state = AI_Skill_State_Array[0];
                            SetBossState(state);
                        }
                        else if (!m_releaseJiGuang && m_releaseJiGuangNum < AI_UseNum[1])
                        {
                            // Skill 1 needs the JiGuang flag off and the count below AI_UseNum[1];
                            // with AI_UseNum[1] = 2, it is picked only at counts 0 and 1.
                            BossSkillId = AI_SkillArray[1];
                            var state = AI_Skill_State_Array[1];
                            SetBossState(state);
                        }
                        else
                        {
                            // Neither skill is allowed, so the boss enters ATTACK_READY again and
                            // waits another AI_DelaySpace.
                            SetBossState(IBoss.ATTACK_READY);
                        }
                    }
                    else {
                        SetAI(2);
                        // 按照概率添加状态
                        if (AI_UsageFrequency != null)
                        {
                            // Weighted pick by index across the three arrays, with index 0 when
                            // there are no weights, as in boss A.
                            var index = MyRand.GetRandomWeightArray(AI_UsageFrequency, 100);
                            BossSkillId = AI_SkillArray[index];
                            var state = AI_Skill_State_Array[index];
                            SetBossState(state);
                        }
                        else {
                            BossSkillId = AI_SkillArray[0];
                            var state = AI_Skill_State_Array[0];
                            SetBossState(state);
                        }
                    }
                }
                break;
            case IBoss.ATTACK_1: // 攻击状态
                if (LoadTools.AnimatorPlayEnd(m_animator, "Attack"))
                {
                    SetBossState(IBoss.ATTACK_READY);
                }
                break;
            case IBoss.SKILL_2: // 攻击状态
                if (LoadTools.AnimatorPlayEnd(m_animator, "Skill"))
                {
                    SetBossState(IBoss.ATTACK_READY);
                }
                break;
            case IBoss.SKILL_1: // 技能状态
                if (LoadTools.AnimatorPlayEnd(m_animator, "LuoHuoQiu"))
                {
                    // After the LuoHuoQiu clip ends, the boss holds for another 2 s on
                    // m_idle_time, which the idle branch had zeroed; zeroing it again means the
                    // next idle wait starts from nothing.
                    m_idle_time += deltaTime;
                    // 超过延迟间隔
                    if (m_idle_time >= 2.0f)
                    {
                        SetBossState(IBoss.ATTACK_READY);
                        m_idle_time = 0.0f;
                    }
                }
                break;
        }
    }

    public override void UpdataCamera()
    {
        // 入场镜头动画播放完成
        if (isPlayEntryAnmition && cameraAnima && skillCamera && cameraAnima.isPlaying && cameraAnima[cameraAnima.clip.name].normalizedTime > 0.8f)
        {
            // 关闭技能相机
            skillCamera.gameObject.SetActive(false);
            // 打开主相机
            GameManager.Instance.ShowMainCamera(true);
            if (PlayerManager.instance != null)
            {
                PlayerManager.instance.isReleaseSkill = false;
                PlayerManager.instance.anySkill = false;
            }
            TouchController.isEnableInput = true;

            isPlayEntryAnmition = false;
            // Runs once, when the entry clip ends, and revives boss A through FuHuoBossA if A is
            // dead.
            FuHuoBossA();
        }

        if (isPlayDeadAnmition && cameraAnima_Death && skillCamera && cameraAnima_Death.isPlaying && cameraAnima_Death[cameraAnima_Death.clip.name].normalizedTime > 0.8f)
        {
            // 关闭技能相机
            skillCamera.gameObject.SetActive(false);
            // 打开主相机
            GameManager.Instance.ShowMainCamera(true);
            isPlayDeadAnmition = false;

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

    /// <summary>
    /// Revives boss A only when its object and BossBase exist and it is marked dead; otherwise
    /// nothing happens.
    /// </summary>
    private void FuHuoBossA() {
        if (BossManager.s_bossModel_A != null) {
            BossBase baseBoss = BossManager.s_bossModel_A.GetComponent<BossBase>();
            if (baseBoss != null && baseBoss.m_isDead)
            {
                baseBoss.BossFuHuo();
            }
        }
    }

    public override void AddBullet_Attack()
    {
        base.AddBullet_Attack();
        // Opens the 40 s shield window that RunFSM counts down, and gives boss A a shield if its
        // object and BossBase exist.
        m_releaseShield = true;
        if (BossManager.s_bossModel_A != null) {
            BossBase baseBoss = BossManager.s_bossModel_A.GetComponent<BossBase>();
            if (baseBoss != null) {
                baseBoss.BossShield();
            }
        }
    }

    public override void AddBullet_SanLianJi() {
        base.AddBullet_SanLianJi();
    }

    public override void AddBullet_LuoHuoQiu()
    {
        base.AddBullet_LuoHuoQiu();
        m_bossSkill.UseSkillLuoHuoQiuWarning(PlayerManager.instance.teamInfo.effectShieldPos.transform.position, GetBossAttack(), 4);
    }

    public override void AddBullet_Skill() {
        base.AddBullet_Skill();
        // No beam while dead. Otherwise it fires while the count is at most AI_UseNum[1], from
        // this boss's position along its forward axis, adding one to the count per shot until the
        // shield window resets it.
        if (m_isDead) {
            return;
        }
        if (m_releaseJiGuangNum > AI_UseNum[1]) {
            return;
        }
        m_bossSkill.UseSkillJiGuang(this.transform.position, this.transform.forward);
        m_releaseJiGuangNum++;
    }
}
