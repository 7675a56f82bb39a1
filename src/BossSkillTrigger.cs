/*
 * Deals the current boss's attack to any player-tagged collider entering this trigger, when a boss
 * model exists and has a BossBase.
 */
using UnityEngine;

public class BossSkillTrigger : MonoBehaviour {
	void Start () {
		
	}

	void OnTriggerEnter(Collider e)
	{
		if (e.CompareTag (GlobalData.PlayerTagName)) {
			if (BossManager.s_bossModel_A) {
				BossBase bossBase = BossManager.s_bossModel_A.GetComponent<BossBase> ();
				if (bossBase != null) {
					GameMountPoint.Instance.PlayerInjured (e.gameObject, bossBase.GetBossAttack ());
				}
			}
        }
	}
}
