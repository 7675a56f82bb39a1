/*
 * Runs a single-stage boss loop. On a timer the boss re-picks its AI set from current HP, moves or
 * pursues, casts a weighted skill, and goes back to idle when that skill's clip ends. HP bands
 * decide both the AI set and whether it pursues. The AddBullet overrides pass each attack to
 * BossSkill with GetBossAttack.
 */
using UnityEngine;
using DG.Tweening;

public class BossXiaoZi : BossBase
{
	private bool isEnter;
	private bool isPursuitPlayer;
	public override void CreateBossAttribute (int boss_id, Vector3 pos, Vector3 dir,bool cloneBoss = false)
	{
        base.CreateBossAttribute(boss_id, pos, dir, cloneBoss);
		// The start position is read at once, before the 0.25 s tween to local y 0 has moved the
		// boss.
		transform.DOLocalMoveY (0f,0.25f);
		m_bossStartPos = transform.localPosition;
		isEnter = false;
    }


	private void GetBossAI()
	{
		// HP bands against max: above 70% gives AI set 1 without pursuit; above 50% set 2, above
		// 30% set 3 and above 0 set 4, all with pursuit. With max 1000, HP 600 gives set 2. HP at
		// or below 0, or above max, changes nothing.
		if (m_boss_hp > m_boss_max_hp * 0.7f && m_boss_hp <= m_boss_max_hp) {
			SetAI (1);
			isPursuitPlayer = false;
		} else if (m_boss_hp > m_boss_max_hp * 0.5f && m_boss_hp <= m_boss_max_hp * 0.7f) {
			SetAI (2);
			isPursuitPlayer = true;
		} else if (m_boss_hp > m_boss_max_hp * 0.3f && m_boss_hp <= m_boss_max_hp * 0.5f) {
			SetAI (3);
			isPursuitPlayer = true;
		} else if (m_boss_hp > 0 && m_boss_hp <= m_boss_max_hp * 0.3f) {
			SetAI (4);
			isPursuitPlayer = true;

		}
	}
	//循环处理Boss格斗行为
	public override void RunFSM(float deltaTime)
	{
		int _state = m_gameState.GetGameState();
		switch (_state)
		{
		case (int)GlobalData.BossState.BOSS_ATTACK_CHUCHANG_STATE:
			if(LoadTools.AnimatorPlayEnd ( m_animator, "ChuChang")){
				m_colloder.enabled = true;
				SetBossState((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
			}
			break;
		case (int)GlobalData.BossState.BOSS_ATTACK_IDEL:
			m_idle_time += deltaTime;
			if(m_idle_time >= AI_DelaySpace)
			{
				// Each time the timer expires, isEnter is reset and the HP band is read again
				// before a direction is picked with even odds.
				m_idle_time = 0;
				isEnter = false;
				GetBossAI ();
				int index =  MyRand.GetRandom(50)?(int)GlobalData.BossState.BOSS_ATTACK_MOVE_LEFT:(int)GlobalData.BossState.BOSS_ATTACK_MOVE_RIGHT;
				SetBossState(index);
			}
			break;

		case (int)GlobalData.BossState.BOSS_ATTACK_MOVE_LEFT:
		case (int)GlobalData.BossState.BOSS_ATTACK_MOVE_RIGHT:
			// With pursuit, MoveToPlayer starts once per move state, guarded by isEnter, and its
			// callback chooses the skill. Without pursuit, Move in the state's direction is polled
			// until it returns true.
			if (isPursuitPlayer) {
				if (!isEnter) {
					MoveToPlayer (() => {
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
					});
					isEnter = true;
				}
			} else {
				if (Move (_state == (int)GlobalData.BossState.BOSS_ATTACK_MOVE_RIGHT ? move_right : move_left, 1)) {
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

		case (int)GlobalData.BossState.BOSS_ATTACK_DEAD:
			m_colloder.enabled = false;
			if(LoadTools.AnimatorPlayEnd ( m_animator, "Dead")){
				Destroy(gameObject);
				BossManager.s_bossModel_A = null;
				Pad_BossUI.Instance.BossDeadResultPlayWarningAndValue();
			}
			break;
		case (int)GlobalData.BossState.BOSS_ATTACK_HIT:
			if(LoadTools.AnimatorPlayEnd ( m_animator, "Hit")){
				// A hit resumes the previous state once the Hit clip ends.
				SetBossState(m_gameState.GetLastState());
			}
			break;

		case (int)GlobalData.BossState.BOSS_ATTACK_ATTACK:
			// Each attack state waits for its clip to end, then goes back to idle.
			if(LoadTools.AnimatorPlayEnd ( m_animator, "Attack")){
				SetBossState((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
			}
			break;
		case (int)GlobalData.BossState.BOSS_ATTACK_SANLIANJI:
			if(LoadTools.AnimatorPlayEnd ( m_animator, "SanLianji")){
				SetBossState((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
			}
			break;
		case (int)GlobalData.BossState.BOSS_ATTACK_SKILL:
			if(LoadTools.AnimatorPlayEnd ( m_animator, "Skill")){
				SetBossState((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
			}
			break;
		case (int)GlobalData.BossState.BOSS_ATTACK_LUOHUOQIU:
			if(LoadTools.AnimatorPlayEnd ( m_animator, "LuoHuoQiu")){
				SetBossState((int)GlobalData.BossState.BOSS_ATTACK_IDEL);
			}
			break;
		}
	}

	//执行普通攻击
	public override void AddBullet_Attack(){
		base.AddBullet_Attack ();
		//执行攻击逻辑
		m_bossSkill.UseBulletOne(GetBossAttack());
		//攻击音效播放
		AudioManager.Instance.SoundPlay ("sound_xiaozi_1zidan");
	}
	
	//执行三连击
	public override void AddBullet_SanLianJi(){
		base.AddBullet_SanLianJi ();
		//执行攻击逻辑
		m_bossSkill.UseBulletThree (GetBossAttack());
		//攻击音效播放
		AudioManager.Instance.SoundPlay ("sound_xiaozi_3zidan");
	}
	
	//执行激光
	public override void AddBullet_Skill(){
		base.AddBullet_Skill ();
		m_bossSkill.UseSkillJiGuang (this.transform.position, this.transform.forward);
	}
	
	//执行火球
	public override void AddBullet_LuoHuoQiu(){
		base.AddBullet_LuoHuoQiu ();
		// The range here is always 4, centred on the team's shield effect position.
		m_bossSkill.UseSkillLuoHuoQiuWarning(PlayerManager.instance.teamInfo.effectShieldPos.transform.position,GetBossAttack(),4);
	}
}
