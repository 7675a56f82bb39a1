/*
 * Runs a boss's attacks for the BossBase on the same object. It fires single and three-hit
 * bullets, casts two-phase huoQiu and JiGuang effects as prefabs under GameMountPoint points, and
 * summons monsters. Chained coroutines time each phase. Damage is the given attack scaled by the
 * current boss skill's attackRate and kept in the shared skill_attack field, which the huoQiu
 * damage checks read later. RemoveSkill stops all coroutines and destroys both live effects.
 * Update runs a 12-second window that decides when the next summon is flagged as special.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BossSkill : MonoBehaviour {

	private BossBase bossBaseData;

	//火球
	private GameObject skill_huoQiu;
	/// <summary>
	/// Target point for the huoQiu effect, with y forced to 1; the warning and the strike prefabs
	/// are both created here.
	/// </summary>
	private Vector3 skill_luodi_pos;

	//激光
	private GameObject skill_JiGuang;
	private Vector3 skill_jiguang_pos;
	private Vector3 skill_jiguang_dir;

	/// <summary>
	/// Last scaled damage. Each Use call overwrites it, and the huoQiu checks read it at hit time,
	/// so they use whatever the latest call stored.
	/// </summary>
	private int skill_attack;
	private float skill_per;

	//子弹ID
	private int juxing_bullet_id = 42001;
	private int sanlianji_bullet_id = 42002;


	//召唤怪
	private bool isCallHelp;
	/// <summary>
	/// Seconds counted by Update while isCallHelp is true; passing 12 closes the window and arms
	/// isTellPlayerHasSpecialEnemy.
	/// </summary>
	private float isCallHelpTime = 0.0f;
	/// <summary>
	/// X offsets for summoned monsters, chosen by position in the id list: the first at 0, then -2,
	/// 2, -4, 4.
	/// </summary>
	private int[] callOffsetX = { 0, -2, 2, -4, 4 };
	private bool isTellPlayerHasSpecialEnemy = false;

	void Awake () {
		bossBaseData = GetComponent<BossBase> ();
	}
		
	void Start () {
	 

		// A window opens at start, so the first special summon can come only after 12 seconds.
		isCallHelp = true;
		isCallHelpTime = 0.0f;
		isTellPlayerHasSpecialEnemy = false;
	}
	
	void Update () {
		if (isCallHelp) {
			isCallHelpTime += Time.deltaTime;
			if (isCallHelpTime > 12.0f) {
				isCallHelp = false;
				isCallHelpTime = 0.0f;
				isTellPlayerHasSpecialEnemy = true;
			}
		}
	}



	public BossSkillData GetSkillData()
	{
		// Looks up by the BossSkillId that the boss FSM set before entering the attack state; a
		// null result makes callers use a rate of 1.
		return DataBase.Instance.GetBossSkillDataByIndex (bossBaseData.BossSkillId);
	}

	public void RemoveSkill()
	{
		// Coroutines are stopped first so that no pending phase creates a new effect after the
		// current ones are destroyed.
		StopAllCoroutines ();


		if (skill_huoQiu != null) {
			Destroy (skill_huoQiu);
			skill_huoQiu = null;
		}

		if (skill_JiGuang != null) {
			Destroy (skill_JiGuang);
			skill_JiGuang = null;
		}
	}



	public void UseBulletOne(int attack)
	{
		if (GetSkillData ()!=null) {
			// attackRate is in ten-thousandths: 15000 gives 1.5, so attack 200 becomes 300;
			// Convert.ToInt32 rounds the float product to the nearest integer.
			skill_per = GetSkillData ().attackRate * 0.0001f;
		} else {
			skill_per = 1.0f;
		} 

		skill_attack = System.Convert.ToInt32(attack * skill_per);
		// The bullet spawns 1.5 units ahead of the boss and 3 up, aimed at the bullet target point
		// and headed by the boss's y rotation, and is then added to the global bullet list.
		Vector3 pos = this.transform.position + this.transform.forward * 1.5f;
		pos.y += 3.0f;
		BulletBase tmpBullet = BulletFactory.CreateButtle (GlobalData.BulletBallistic.Buttet_Angle, pos, GameMountPoint.Instance.m_bulletTargetPoint, this.gameObject, juxing_bullet_id, skill_attack, this.transform.eulerAngles.y);
		GlobalData.s_bulletArray.Add (tmpBullet);
	}
	//三联击
	public void UseBulletThree(int attack)
	{
		if (GetSkillData ()!=null) {
			skill_per = GetSkillData ().attackRate * 0.0001f;
		} else {
			skill_per = 1.0f;
		} 
		skill_attack = System.Convert.ToInt32(attack * skill_per);
		Vector3 pos = this.transform.position + this.transform.forward * 1.5f;
		// Same as UseBulletOne, but spawned lower, 1.3 up, and with the three-hit bullet id.
		pos.y += 1.3f;
		BulletBase tmpBullet = BulletFactory.CreateButtle (GlobalData.BulletBallistic.Buttet_Angle, pos, GameMountPoint.Instance.m_bulletTargetPoint, this.gameObject, sanlianji_bullet_id, skill_attack, this.transform.eulerAngles.y);
		GlobalData.s_bulletArray.Add(tmpBullet);
	}

	// 落火球
	public void UseSkillLuoHuoQiuWarning(Vector3 position,int attack,int rangeValue)
	{
		// A new cast replaces any huoQiu effect still showing.
		if (skill_huoQiu) {
			Destroy (skill_huoQiu);
		}

		skill_luodi_pos = position;
		skill_luodi_pos.y = 1.0f;

		if (GetSkillData ()!=null) {
			skill_per = GetSkillData ().attackRate * 0.0001f;
		} else {
			skill_per = 1.0f;
		} 
		skill_attack = System.Convert.ToInt32(attack * skill_per);

		skill_huoQiu = LoadTools.CreatePrefab ("ItemPrefabs/boss_tx_luohuoqiu_YJ", skill_luodi_pos, GameMountPoint.Instance.m_effectTargetPoint);
		// Timeline from here: 3 s of warning, then the strike prefab, three damage checks 0.7 s
		// apart, and removal 0.5 s later, about 5.6 s in all.
		StartCoroutine (PlayLuoHuoQiuEffect (3, rangeValue));
		AudioManager.Instance.SoundPlay ("sound_xiaozi_areawarning");
	}

	private IEnumerator PlayLuoHuoQiuEffect(int waitTime,int rangeValue)
	{
		yield return new WaitForSeconds (waitTime);

		// The warning is swapped for the strike prefab at the same stored position.
		Destroy (skill_huoQiu);
		skill_huoQiu = LoadTools.CreatePrefab ("ItemPrefabs/boss_tx_luohuoqiu", skill_luodi_pos, GameMountPoint.Instance.m_effectTargetPoint);
		StartCoroutine (SkillLuoHuoQiuEnd(rangeValue));

		AudioManager.Instance.SoundPlay ("sound_xiaozi_stone");
		yield return null;
	}
		

	private IEnumerator SkillLuoHuoQiuEnd(int rangeValue)
	{
		yield return new WaitForSeconds (0.7f);
		bool isHit = false;
		int index = 0;
		while(index < PlayerManager.instance.teamInfo.teamRole.Length)
		{
			// Each team role closer than rangeValue takes skill_attack. A role inside the range on
			// all three checks is hit three times.
			if (skill_huoQiu&& Vector3.Distance (skill_huoQiu.transform.position, PlayerManager.instance.teamInfo.teamRole [index].transform.position) < rangeValue) {
				GameMountPoint.Instance.PlayerInjured (PlayerManager.instance.teamInfo.teamRole [index], skill_attack);
				isHit = true;

			}
			index++;
		}
		yield return new WaitForSeconds (0.7f);

		 index = 0;
		while(index < PlayerManager.instance.teamInfo.teamRole.Length)
		{
			if (skill_huoQiu && Vector3.Distance (skill_huoQiu.transform.position, PlayerManager.instance.teamInfo.teamRole [index].transform.position) < rangeValue) {
				GameMountPoint.Instance.PlayerInjured (PlayerManager.instance.teamInfo.teamRole [index], skill_attack);
				isHit = true;

			}
			index++;
		}
		yield return new WaitForSeconds (0.7f);

		 index = 0;
		while(index < PlayerManager.instance.teamInfo.teamRole.Length)
		{
			if (skill_huoQiu && Vector3.Distance (skill_huoQiu.transform.position, PlayerManager.instance.teamInfo.teamRole [index].transform.position) < rangeValue) {
				GameMountPoint.Instance.PlayerInjured (PlayerManager.instance.teamInfo.teamRole [index], skill_attack);
				isHit = true;

			}
			index++;
		}
		// A hit on any of the three checks raises the boss's consecutive-hit count; a full miss
		// resets it to 0, which BossWenZi reads when it picks its next skill.
		if (isHit) {
			bossBaseData.m_huoQiuHitPlayerNum += 1;
		} else {
			bossBaseData.m_huoQiuHitPlayerNum = 0;
		}
		yield return new WaitForSeconds (0.5f);
		Destroy (skill_huoQiu);
		skill_huoQiu = null;
		yield return null;
	}
		

	public void UseSkillJiGuang(Vector3 position,Vector3 dir)
	{
		if (skill_JiGuang) {
			Destroy (skill_JiGuang);
		}

		skill_jiguang_pos = position;
		skill_jiguang_pos.y = 1.0f;
		skill_jiguang_dir = dir;

		skill_JiGuang = LoadTools.CreatePrefab ("ItemPrefabs/boss_tx_jineng1_YJ", skill_jiguang_pos, GameMountPoint.Instance.m_effectTargetPoint);
		// A zero-length tween turns the warning to face dir at once.
		skill_JiGuang.transform.DORotateQuaternion (Quaternion.LookRotation (skill_jiguang_dir), 0.0f);
		AudioManager.Instance.SoundPlay ("sound_xiaozi_areawarning");
		StartCoroutine (PlayJiGuangEffect (1));
	}

	private IEnumerator PlayJiGuangEffect(int delayTime)
	{
		yield return new WaitForSeconds (delayTime);

		Destroy (skill_JiGuang);
		skill_JiGuang = null;
		skill_JiGuang = LoadTools.CreatePrefab ("ItemPrefabs/boss_tx_jineng1_xiaozi", skill_jiguang_pos, GameMountPoint.Instance.m_effectTargetPoint);
		skill_JiGuang.transform.DORotateQuaternion (Quaternion.LookRotation (skill_jiguang_dir), 0.0f);
		// The strike's child collider starts disabled and is switched on only after a further 0.5
		// s, so contact can register only in the 2 s before removal.
		if (skill_JiGuang.GetComponentInChildren <BoxCollider> ()) {
			skill_JiGuang.GetComponentInChildren <BoxCollider> ().enabled = false;
		}

		StartCoroutine (EffectSkillTwoEnd ());
		AudioManager.Instance.SoundPlay ("sound_xiaozi_ray");
		yield return null;
	}

	private IEnumerator EffectSkillTwoEnd()
	{
		yield return new WaitForSeconds (0.5f);
		if (skill_JiGuang && skill_JiGuang.GetComponentInChildren <BoxCollider>()) {
			skill_JiGuang.GetComponentInChildren <BoxCollider> ().enabled = true;
		}
		yield return new WaitForSeconds (2.0f);
		Destroy (skill_JiGuang);
		skill_JiGuang = null;
		yield return null;
	}

	//(文錐專用)召喚小自
	public void BossCallHelp(int skill_id)
	{
		// Reopens the timer window if it had closed; an open window keeps counting.
		if (!isCallHelp) {
			isCallHelp = true;
		}

		BossSkillData bossSkillData = DataBase.Instance.GetBossSkillDataByIndex (skill_id);
		if (bossSkillData == null) {
			return;
		}
		// A mosterArray of "0" means no monsters. Otherwise it holds semicolon-separated ids; two
		// ids spawn monsters at (0,0,40) and (-2,0,40).
		if (bossSkillData.mosterArray.Equals ("0")) {
			return;
		}

		string[] monsterID = bossSkillData.mosterArray.Split (';');
		Vector3 pos_1 = new Vector3 (0, 0, 40f);
		Vector3 pos_2 = Vector3.zero;

		for (int i = 0; i < monsterID.Length; i++) {
			int m_id = System.Convert.ToInt32 (monsterID [i]);
			pos_2 = new Vector3(callOffsetX[i],0f);

			// Only the first monster spawned after the window closed is passed true. The flag is
			// then cleared and a new 12-second window starts, so at most one per window.
			if (isTellPlayerHasSpecialEnemy) {
				EnemyManager.Instance.AddEnemy (m_id, 0, pos_1 + pos_2, InfiniteObjectGenerator.instance.currentRoad.itemParent.gameObject, InfiniteObjectGenerator.instance.currentRoad.inDirection.normalized,true);
				isTellPlayerHasSpecialEnemy = false;
				isCallHelp = true;
				isCallHelpTime = 0f;
			} else {
				EnemyManager.Instance.AddEnemy (m_id, 0, pos_1 + pos_2, InfiniteObjectGenerator.instance.currentRoad.itemParent.gameObject, InfiniteObjectGenerator.instance.currentRoad.inDirection.normalized, false);
			}
		}
	}


}
