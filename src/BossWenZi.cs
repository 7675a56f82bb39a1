/*
 * Drives a three-stage boss fight through RunFSM, which is called with the frame time and keyed on
 * the state in m_gameState. In stage one the boss alternates between flying, where it casts huoQiu
 * strikes on a timer, and a grounded phase where it only calls for help until it flies back up.
 * Once IsHpLess(30) holds on the ground it moves to stage two, which picks weighted skills, and at
 * IsHpLess(5) to stage three, which moves left or right and casts between moves. SetBossState
 * keeps the animator in step, and the AddBullet overrides pass attacks to m_bossSkill.
 */
using UnityEngine;
using DG.Tweening;

public class BossWenZi : BossBase {
    private int m_helpNum;
    private bool isEnter;
    public override void CreateBossAttribute (int boss_id, Vector3 pos, Vector3 dir,bool cloneBoss = false)
	{
        // Base setup runs first. The boss then starts airborne in stage one, and its local
        // position is kept as the start position.
        base.CreateBossAttribute(boss_id, pos, dir, cloneBoss);
        //飛行
        m_finghtMode= FightingMode.Fighting_Sky;
        m_bossFinghtStage=BossFightingStage.STAGE_ONE;
        m_bossStartPos = transform.localPosition;
        m_helpNum = 0;
    }

	//设置状态
	public override void SetBossState(int _state)
	{
		// Once the boss is dead no state change is accepted, so later hits cannot pull it out of
		// its death animation.
		if (m_gameState.GetGameState() == (int)GlobalData.BossState.BOSS_ATTACK_DEAD) {
			return;
		}

		//改变状態	
		m_gameState.SetState(_state);

		if (m_animator&&m_animator.gameObject.activeSelf) {
			// AISSIST has no animator value of its own: the Idle clip plays, and RunFSM waits for
			// that clip to end.
			if (_state == (int)GlobalData.BossState.BOSS_ATTACK_AISSIST) {
				m_animator.SetInteger ("State",(int)GlobalData.BossState.BOSS_ATTACK_IDEL);
			}
			else{
				m_animator.SetInteger("State",_state);
			}
		}

		if (_state == (int)GlobalData.BossState.BOSS_ATTACK_CHUCHANG_STATE) {
			PlayCameraAnima ();
		}

		if (_state == (int)GlobalData.BossState.BOSS_ATTACK_DEAD) {
			PlayCameraAnimaDeath ();
		}
	}
    //循环处理Boss格斗行为
	public override void RunFSM(float deltaTime)
	{
        int _state = m_gameState.GetGameState();
		if (_state == (int)GlobalData.BossState.BOSS_ATTACK_DEAD) {
            // The collider stays off during the death clip. When the clip ends the object is
            // destroyed, the global boss slot is cleared and the result UI starts; this check
            // comes before any stage, so it applies in every stage.
            m_colloder.enabled = false;
			if (LoadTools.AnimatorPlayEnd ( m_animator, "Dead")) {
				Destroy (gameObject);
                BossManager.s_bossModel_A = null;
                Pad_BossUI.Instance.BossDeadResultPlayWarningAndValue();
			}
			return;
		} else if (_state == (int)GlobalData.BossState.BOSS_ATTACK_HIT) {
			// When the Hit clip ends, the state held before the hit is restored.
			if (LoadTools.AnimatorPlayEnd ( m_animator, "Hit")) {
				SetBossState(m_gameState.GetLastState());
			}
			return;
		}
		else if(m_bossFinghtStage == BossFightingStage.STAGE_ONE)
		{
            if (m_finghtMode == FightingMode.Fighting_Sky) {
				_state = m_gameState.GetGameState();
                switch (_state)
                {
                    case (int)GlobalData.BossState.BOSS_ATTACK_CHUCHANG_STATE:
					if (LoadTools.AnimatorPlayEnd ( m_animator, "ChuChang")) {
							SetBossState((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
                            m_colloder.enabled = true;
                        }
                        break;
					case (int)GlobalData.BossState.BOSS_ATTACK_IDEL:
						m_idle_time += deltaTime;
						// m_idle_time adds frame time until it reaches AI_DelaySpace, then resets
						// after a skill is chosen.
						if(m_idle_time >= AI_DelaySpace)
						{
                            //火球不能连续砸脸上两次
							if(m_releaseHuoQiurNum>2&&m_huoQiuHitPlayerNum==0)
							{
								// Index 1 is used only after more than two casts when the last
								// strike hit nobody (m_huoQiuHitPlayerNum is 0); otherwise index
								// 0.
								BossSkillId = AI_SkillArray [1];
							}
							else
							{
								BossSkillId = AI_SkillArray [0];
							}
							SetBossState((int)GlobalData.BossState.BOSS_ATTACK_LUOHUOQIU);
							// After more than three casts the count resets and the boss lands.
							// CatchBossToGround sets IDEL, replacing the LUOHUOQIU state set just
							// above, so that round ends on the ground.
							if(m_releaseHuoQiurNum>3)
							{
								m_releaseHuoQiurNum = 0;
								if(m_finghtMode == FightingMode.Fighting_Sky)
								{
									CatchBossToGround();
								}
							}
							m_idle_time = 0;
						}
					break;
					case (int)GlobalData.BossState.BOSS_ATTACK_LUOHUOQIU:
						if(LoadTools.AnimatorPlayEnd ( m_animator, "LuoHuoQiu")){
							SetBossState((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
						}
					break;
                }
            }
			else if (m_finghtMode == FightingMode.Fighting_Ground)
			{
				//改变格斗阶段
				if (IsHpLess (30)) {
					// Stage two can begin only from the grounded phase; the boss loads AI set 3
					// and idles.
					m_bossFinghtStage = BossFightingStage.STAGE_TWO;
					SetBossState ((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
					SetAI (3);
					return;
				}


				_state = m_gameState.GetGameState ();
				switch (_state) {
				case (int)GlobalData.BossState.BOSS_ATTACK_IDEL:
					m_idle_time += deltaTime;
					if (m_idle_time >= AI_DelaySpace) {
						if (AI_UsageFrequency != null) {
							// A weighted index picks the skill id, but the next state is forced to
							// AISSIST whatever the table holds, so grounded stage one only calls
							// for help.
							int index = MyRand.GetRandomWeightArray (AI_UsageFrequency, 100);
							BossSkillId = AI_SkillArray [index];

							int _next_state = AI_Skill_State_Array [index];
							if (_next_state != (int)GlobalData.BossState.BOSS_ATTACK_AISSIST) {
								_next_state = (int)GlobalData.BossState.BOSS_ATTACK_AISSIST;
							}

							SetBossState (_next_state);
						} else {
							BossSkillId = AI_SkillArray [0];

							int _next_state = AI_Skill_State_Array [0];
							if (_next_state != (int)GlobalData.BossState.BOSS_ATTACK_AISSIST) {
								_next_state = (int)GlobalData.BossState.BOSS_ATTACK_AISSIST;
							}

							SetBossState (_next_state);
						}
						m_idle_time = 0;
					}
					break;
				case (int)GlobalData.BossState.BOSS_ATTACK_AISSIST:
					if (LoadTools.AnimatorPlayEnd (m_animator, "Idle")) {
						// Each completed Idle clip counts as one call. With AI_UseNum[0] = 2,
						// calls 1 and 2 summon help and the third completion sends the boss back
						// to the sky.
						m_helpNum++;
						if (m_helpNum > AI_UseNum [0]) { //飛上天
							// m_helpNum is not cleared here; CatchBossToGround zeroes it on the
							// next landing.
							GetRidOfToSky ();
						} else {
							SetBossState ((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
							HelpBoss ();
						}
					}
					break;
				}
			}
		}
		else if(m_bossFinghtStage == BossFightingStage.STAGE_TWO)
		{
			//改变格斗阶段
			if (IsHpLess (5)) {
				// Stage three starts with AI set 4 and an idle state.
				m_bossFinghtStage = BossFightingStage.STAGE_THREE;
				SetBossState ((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
				SetAI (4);
				return;
			}

            _state = m_gameState.GetGameState();
            switch (_state)
            {
                case (int)GlobalData.BossState.BOSS_ATTACK_IDEL:
                    m_idle_time += deltaTime;
                    if (m_idle_time >= AI_DelaySpace)
                    {
                        // Unlike grounded stage one, the state from the weighted table is used as
                        // it is.
                        int index = MyRand.GetRandomWeightArray(AI_UsageFrequency, 100);
                        BossSkillId = AI_SkillArray[index];
                        int _next_state = AI_Skill_State_Array[index];
                        SetBossState(_next_state);
                        m_idle_time = 0;
                    }
                    break;
                case (int)GlobalData.BossState.BOSS_ATTACK_AISSIST:
					if (LoadTools.AnimatorPlayEnd (m_animator, "Idle")) {
						// In stage two each completed assist summons help and does not count
						// toward flying up.
						SetBossState ((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
						HelpBoss ();
					}
                break;
                case (int)GlobalData.BossState.BOSS_ATTACK_LUOHUOQIU:
				if (LoadTools.AnimatorPlayEnd (m_animator, "LuoHuoQiu")) {
						SetBossState((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
                    }
                break;
            }
        }
		else if(m_bossFinghtStage == BossFightingStage.STAGE_THREE)
		{
            //左右散射
			_state = m_gameState.GetGameState();
            switch (_state)
            {
                case (int)GlobalData.BossState.BOSS_ATTACK_IDEL:
				// Stage three waits for the Idle clip to end rather than for a timer, then moves
				// left or right with even odds. isEnter is reset so the next pursuit can start.
				if (LoadTools.AnimatorPlayEnd (m_animator, "Idle")) {
                        SetBossState(MyRand.GetRandom(50) ? (int)GlobalData.BossState.BOSS_ATTACK_MOVE_LEFT : (int)GlobalData.BossState.BOSS_ATTACK_MOVE_RIGHT);
                        isEnter = false;
                    }
                break;
                case (int)GlobalData.BossState.BOSS_ATTACK_MOVE_LEFT:
					// After more than four JiGuang casts the boss moves toward the player instead
					// of sideways. isEnter makes sure MoveToPlayer starts once, since RunFSM runs
					// every frame, and its callback picks the skill, with index 1 as the fallback.
					if (m_releaseJiGuangNum > 4) {
						if (!isEnter) {
							//让Boss身后的枪朝向玩家
							MoveToPlayer (() => {
								if (AI_UsageFrequency != null) {
									int index = MyRand.GetRandomWeightArray (AI_UsageFrequency, 100);
									BossSkillId = AI_SkillArray [index];
									int _next_state = AI_Skill_State_Array [index];
									SetBossState (_next_state);
								} else {
									BossSkillId = AI_SkillArray [1];
									int _next_state = AI_Skill_State_Array [1];
									SetBossState (_next_state);
								}
							});
							isEnter = true;
						}
					} else {
						// Move is polled each frame; when it returns true the next skill is
						// chosen, with index 0 as the fallback.
						if (Move (move_left, 3)) {
							if (AI_UsageFrequency != null) {
								int index = MyRand.GetRandomWeightArray (AI_UsageFrequency, 100);
								BossSkillId = AI_SkillArray [index];

								int _next_state = AI_Skill_State_Array [index];
								SetBossState (_next_state);
							} else {
								BossSkillId = AI_SkillArray [0];

								int _next_state = AI_Skill_State_Array [0];
								SetBossState (_next_state);
							}
						}
					}
                break;
                case (int)GlobalData.BossState.BOSS_ATTACK_MOVE_RIGHT:
					// Mirror of the MOVE_LEFT case, using move_right.
					if (m_releaseJiGuangNum > 4) {
						if (!isEnter) {
							//让Boss身后的枪朝向玩家
							MoveToPlayer (() => {
								if (AI_UsageFrequency != null) {
									int index = MyRand.GetRandomWeightArray (AI_UsageFrequency, 100);
									BossSkillId = AI_SkillArray [index];
									int _next_state = AI_Skill_State_Array [index];
									SetBossState (_next_state);
								} else {
									BossSkillId = AI_SkillArray [1];
									int _next_state = AI_Skill_State_Array [1];
									SetBossState (_next_state);
								}
							});
							isEnter = true;
						}
					} else {
						if (Move (move_right, 3)) {
							if (AI_UsageFrequency != null) {
								int index = MyRand.GetRandomWeightArray (AI_UsageFrequency, 100);
								BossSkillId = AI_SkillArray [index];

								int _next_state = AI_Skill_State_Array [index];
								SetBossState (_next_state);
							} else {
								BossSkillId = AI_SkillArray [0];

								int _next_state = AI_Skill_State_Array [0];
								SetBossState (_next_state);
							}
						}
					}
                break;
                case (int)GlobalData.BossState.BOSS_ATTACK_SKILL:
				if (LoadTools.AnimatorPlayEnd (m_animator, "Skill")) {
                    SetBossState((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
					// Once the count has passed four, the cast that ends here resets it, so the
					// next moves are sideways again.
					if (m_releaseJiGuangNum > 4) {
						m_releaseJiGuangNum = 0;
					} 

                  }
                break;
            }
        }
    }

    private void SetFlyOrOrder(Vector3 pos,int value)
    {
        // y is set to the negated value: 9 puts the boss at local y -9 on landing, 4 at -4 for the
        // sky; x and z are kept.
        pos.y = -value;
        transform.localPosition = pos;
    }

    public void CatchBossToGround()
    {

        SetFlyOrOrder(transform.localPosition, 9);
        m_finghtMode = FightingMode.Fighting_Ground;
        SetBossState((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
        m_helpNum = 0;
        // Landing clears the current road's items and obstacles and removes live enemies in
        // STATE_DEADFLY, then loads AI set 2.
        InfiniteObjectGenerator.instance.currentRoad.ClearCurItemList();
        InfiniteObjectGenerator.instance.currentRoad.ClearCurObstacleList();
        GlobalData.RemoveSurvivalEnemy(GameRoleState.STATE_DEADFLY);
		SetAI (2);
	}

    /// <summary>
    /// 飞到天空
    /// </summary>
    public void GetRidOfToSky()
    {
        // Flying back up loads AI set 1 and resumes the stage-one sky loop.
        SetFlyOrOrder(transform.localPosition, 4);
        m_finghtMode = FightingMode.Fighting_Sky;
        SetBossState((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
		SetAI (1);
	}
    

    //执行火球
	public override void AddBullet_LuoHuoQiu(){
		base.AddBullet_LuoHuoQiu ();
       // The dead check comes after the base call, so the base call runs even when the boss is
       // dead.
       if (m_isDead)
       {
           return;
       }
	   // Strikes after more than three casts use range 4 and others range 3, centred on the team's
	   // shield effect position.
	   if(m_releaseHuoQiurNum>3)
       {
		m_bossSkill.UseSkillLuoHuoQiuWarning(PlayerManager.instance.teamInfo.effectShieldPos.transform.position,GetBossAttack(),4);
       }
       else
       {
		m_bossSkill.UseSkillLuoHuoQiuWarning(PlayerManager.instance.teamInfo.effectShieldPos.transform.position,GetBossAttack(),3);
       }
    }

	//执行激光
	public override void AddBullet_Skill(){
		base.AddBullet_Skill ();
       if (m_isDead)
       {
           return;
       }

		// The JiGuang starts at the boss's position and points along its forward axis.
		m_bossSkill.UseSkillJiGuang (this.transform.position, this.transform.forward);
	}

}
