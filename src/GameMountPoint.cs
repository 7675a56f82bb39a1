/*
 * Drives the per-frame combat loop of a run. Each Update first adds to distance, play time and
 * boss-fight time, then moves every bullet in GlobalData.s_bulletArray and resolves its collision
 * according to who fired it and what it hit. Hits are routed to EnemyInjured, BossInjured or
 * PlayerInjured, which apply damage, set death or hit states, and play sounds, floating numbers
 * and effects. Each returns whether the hit was consumed, which decides whether the bullet is
 * removed. PlayerManager's stop, skill-release and tutorial flags freeze both bullets and
 * distance, and PlayerSkill.isUseShiKeLangSkill suppresses drops and freezes non-player bullets.
 * ShowMainCamera, ShowUI and GetShowScore restore cameras, pick the end-of-run panel and compute
 * the final score.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class GameMountPoint : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no check, so Instance returns the most recently awakened component and
    /// stays null before any Awake has run.
    /// </summary>
    private static GameMountPoint _instance = null;

    public static GameMountPoint Instance
    {
        get
        {
            return _instance;
        }
    }

    //子弹目标点
    public GameObject m_bulletTargetPoint;

    //效果目标点
    public GameObject m_effectTargetPoint;

    //敌人目标点
    public GameObject m_enemyTargetPoint;

    //BOSS目标点
    public GameObject m_bossTargetPoint;

    //------------------------------------------ 方法 ------------------------------------------
    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Without a player manager no run is in progress, so neither timing nor bullets advance
        // this frame.
        if (PlayerManager.instance == null) { return; }
        // Timing runs before bullets, so this frame's distance is counted even if a hit later in
        // the frame kills the last hero and sets isStopMove.
        GamePlayData();

        BulletMove();
    }

    /// <summary>
    /// 子弹移动是否碰撞
    /// </summary>
    public void BulletMove()
    {
        // Any of these three pauses skips both the move pass and the collision pass, so bullets
        // neither travel nor hit anything while paused.
        if (PlayerManager.instance.isStopMove)
        {
            return;
        }

        if (PlayerManager.instance.isReleaseSkill)
        {
            return;
        }

        if (PlayerManager.instance.isTeachStopMove)
        {
            return;
        }
        //子弹移动
        for (int i = 0; i < GlobalData.s_bulletArray.Count; i++)
        {
            // 判断是否秒杀全屏攻击子弹
            if (PlayerSkill.isUseShiKeLangSkill && GlobalData.s_bulletArray[i].m_belongTag != GlobalData.PlayerTagName)
            {
                // During the full-screen skill only player bullets keep moving; enemy and boss
                // bullets hang in place but still go through the collision pass below.
                continue;
            }
            GlobalData.s_bulletArray[i].Move();
        }

        //碰撞
        for (int i = GlobalData.s_bulletArray.Count - 1; i >= 0; i--)
        {
            // Movement and collision are separate passes, so every bullet has moved before any hit
            // is resolved this frame.
            if (GlobalData.s_bulletArray[i].IsCoollision())
            {
                if (GlobalData.s_bulletArray[i].m_belongTag == GlobalData.EnemyTagName && GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag(GlobalData.PlayerTagName))
                {
                    // A bullet is removed only when the injury call returns true; a hit on a hero
                    // who is already dead or has no character data returns false and leaves the
                    // bullet in the list.
                    if (PlayerInjured(GlobalData.s_bulletArray[i].GetTriggerObj(), GlobalData.s_bulletArray[i].GetMaxAttack()))
                    {
                        //子弹
                        GlobalData.s_bulletArray[i].SetTriggerObjIsNull();
                        GlobalData.s_bulletArray[i].ShowBoomEffect();
                        GlobalData.s_bulletArray[i].RemoveBullet();
                        GlobalData.s_bulletArray.Remove(GlobalData.s_bulletArray[i]);
                    }
                }
                else if (GlobalData.s_bulletArray[i].m_belongTag == GlobalData.BossTagName && GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag(GlobalData.PlayerTagName))
                {
                    if (PlayerInjured(GlobalData.s_bulletArray[i].GetTriggerObj(), GlobalData.s_bulletArray[i].GetMaxAttack()))
                    {
                        //子弹
                        GlobalData.s_bulletArray[i].SetTriggerObjIsNull();
                        GlobalData.s_bulletArray[i].ShowBoomEffect();
                        GlobalData.s_bulletArray[i].RemoveBullet();
                        GlobalData.s_bulletArray.Remove(GlobalData.s_bulletArray[i]);
                    }
                }
                else if (GlobalData.s_bulletArray[i].m_belongTag == GlobalData.PlayerTagName && GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag(GlobalData.EnemyTagName))
                {
                    // Player bullets on an enemy act by attribute: Normal deals its max attack and
                    // is removed, Penetrate deals damage but stays in flight, and Berserk deals a
                    // fixed 999999 regardless of its own attack and is removed.
                    if (GlobalData.s_bulletArray[i].GetBulletAttribute() == GlobalData.BulletAttribute.Normal)
                    {
                        if (EnemyInjured(GlobalData.s_bulletArray[i].GetTriggerObj(), GlobalData.s_bulletArray[i].GetMaxAttack()))
                        {
                            //子弹
                            GlobalData.s_bulletArray[i].SetTriggerObjIsNull();
                            GlobalData.s_bulletArray[i].ShowBoomEffect();
                            GlobalData.s_bulletArray[i].RemoveBullet();
                            GlobalData.s_bulletArray.Remove(GlobalData.s_bulletArray[i]);
                        }
                    }
                    else if (GlobalData.s_bulletArray[i].GetBulletAttribute() == GlobalData.BulletAttribute.Penetrate)
                    {
                        if (EnemyInjured(GlobalData.s_bulletArray[i].GetTriggerObj(), GlobalData.s_bulletArray[i].GetMaxAttack()))
                        {
                            //子弹
                            GlobalData.s_bulletArray[i].SetTriggerObjIsNull();
                            // Clearing the trigger object without removing the bullet lets a
                            // Penetrate bullet fly on and register the next enemy it touches.
                            GlobalData.s_bulletArray[i].ShowBoomEffect();
                        }
                    }
                    else if (GlobalData.s_bulletArray[i].GetBulletAttribute() == GlobalData.BulletAttribute.Berserk)
                    {
                        if (EnemyInjured(GlobalData.s_bulletArray[i].GetTriggerObj(), 999999))
                        {
                            //子弹
                            GlobalData.s_bulletArray[i].SetTriggerObjIsNull();
                            GlobalData.s_bulletArray[i].ShowBoomEffect();
                            GlobalData.s_bulletArray[i].RemoveBullet();
                            GlobalData.s_bulletArray.Remove(GlobalData.s_bulletArray[i]);
                        }
                    }
                }
                else if (GlobalData.s_bulletArray[i].m_belongTag == GlobalData.PlayerTagName && GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag(GlobalData.BossTagName))
                {
                    // Only Normal-attribute bullets damage a boss here; a Penetrate or Berserk
                    // bullet touching a boss matches no inner branch, so no damage is applied and
                    // the bullet is not removed.
                    if (GlobalData.s_bulletArray[i].GetBulletAttribute() == GlobalData.BulletAttribute.Normal)
                    {
                        if (BossInjured(GlobalData.s_bulletArray[i].GetTriggerObj(), GlobalData.s_bulletArray[i].GetMaxAttack()))
                        {
                            //子弹
                            GlobalData.s_bulletArray[i].SetTriggerObjIsNull();
                            GlobalData.s_bulletArray[i].ShowBoomEffect();
                            GlobalData.s_bulletArray[i].RemoveBullet();
                            GlobalData.s_bulletArray.Remove(GlobalData.s_bulletArray[i]);
                        }
                    }
                }
                else if (GlobalData.s_bulletArray[i].m_belongTag == GlobalData.PlayerTagName)
                {
                    // Player bullets hitting scenery with any of these tags burst and are removed
                    // without dealing damage; a collision with any other tag leaves the bullet
                    // alive.
                    if (GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag("Barrier") ||
                        GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag("Cast") ||
                        GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag("Obstacle") ||
                        GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag("Rock") ||
                        GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag("GardenBarrier") ||
                        GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag("Mushroom") ||
                        GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag("Can") ||
                        GlobalData.s_bulletArray[i].GetTriggerObj().CompareTag("Barricade"))
                    {
                        //子弹
                        GlobalData.s_bulletArray[i].SetTriggerObjIsNull();
                        GlobalData.s_bulletArray[i].ShowBoomEffect();
                        GlobalData.s_bulletArray[i].RemoveBullet();
                        GlobalData.s_bulletArray.Remove(GlobalData.s_bulletArray[i]);
                    }
                }
            }
            else if (GlobalData.s_bulletArray[i].IsMoveEnd() || GlobalData.s_bulletArray[i].IsNeedRemove())
            {
                //移除移动结束子弹
                GlobalData.s_bulletArray[i].RemoveBullet();
                // Bullets with no collision are dropped once they reach the end of their path or
                // flag themselves for removal.
                GlobalData.s_bulletArray.Remove(GlobalData.s_bulletArray[i]);
            }
        }
    }

    /// <summary>
    /// 敌人受伤
    /// </summary>
    public bool EnemyInjured(GameObject collisionTarget, int attack, int deadState = GameRoleState.STATE_DEAD)
    {
        // Returns false, meaning the hit was not consumed, when the target is gone or has no Enemy
        // component.
        if (!collisionTarget) { return false; }
        Enemy enemyOnce = collisionTarget.GetComponent<Enemy>();
        if (enemyOnce)
        {
            EnemyInfos enemyInfos = enemyOnce.m_attribute;
            // Damage goes to the EnemyInfos attribute object; the Enemy component is synced with
            // SetHp only when the enemy survives.
            enemyInfos.Injured(attack);
            if (enemyInfos.isDead)
            {
                // 技能使用中 敌人没有掉落物品
                if (PlayerSkill.isUseShiKeLangSkill == false)
                {
                    enemyOnce.DropItem();
                    // deadState selects the death: STATE_DEAD, the default, plays the normal death;
                    // STATE_DEADFLY resets the rotation counter and plays the fly-out. Any other value still
                    // drops items and counts toward s_threat_value but changes no state.
                    if (deadState == GameRoleState.STATE_DEAD)
                    {
                        enemyOnce.SetEnemyState(deadState);
                        AudioManager.Instance.SoundPlay("sound_monster_death");
                    }
                    else if (deadState == GameRoleState.STATE_DEADFLY)
                    {
                        enemyOnce.SetFlyDir();
                        enemyOnce.ratationDead = 0;
                        enemyOnce.SetEnemyState(deadState);
                        AudioManager.Instance.SoundPlay("sound_monster_flyout");
                    }
                    // 难点统计
                    GlobalData.s_threat_value += 1;

                }
                else
                {
                    // A kill during the full-screen skill returns here, so it gets no drop, death
                    // state, threat count, colour change, floating text or hit effect.
                    return true;
                }
            }
            else
            {
                enemyOnce.SetHp();
                enemyOnce.EntryHitState();

                AudioManager.Instance.SoundPlay("sound_monster_hit");
            }

            // Reached by both killed and surviving enemies, so the colour flash, damage number and
            // hit effect also play on the killing blow.
            enemyOnce.ChanageColor();
            //伤害飘字
            FightFloatText.Instance.CreateFloatText(collisionTarget.transform,attack.ToString());

            //敌人被攻击后产生的屏幕效果
            EffectManager.GetInstance().AddEffectOnceFollow("tx_shouji_xiaoguai", collisionTarget.transform, 3f, 1f, true, 0f);

            return true;
        }
        return false;
    }

    /// <summary>
    /// BOSS受伤
    /// </summary>
    public bool BossInjured(GameObject collisionTarget, int attack)
    {
        // BossBase is looked up on the collider's parents, so the hit can land on any child
        // collider of the boss model.
        if (collisionTarget && collisionTarget.GetComponentInParent<BossBase>())
        {
            BossBase boss = collisionTarget.GetComponentInParent<BossBase>();
            // Damage is applied before the death check. The hit effect below attaches to the
            // collider's grandparent transform and passes 15 instead of 5 for boss id 39002.
            boss.Injured(attack);
            if (boss.m_isDead)
            {
                // 技能使用中 敌人没有掉落物品
                if (PlayerSkill.isUseShiKeLangSkill == false)
                {
                    // Only these two boss ids drop items when killed.
                    if (boss.m_boss_id == 39003 || boss.m_boss_id == 39004)
                    {
                        boss.DropItem();
                    }

                    boss.SetBossState((int)RoleState.kStateDeath);//死亡动画
                    
                }
                else
                {
                    // A boss killed during the full-screen skill returns here, with no death state
                    // and no hit effect.
                    return true;
                }
            }

            //击中boss后产生屏幕效果
            EffectManager.GetInstance().AddEffectOnceFollow("tx_shgouji_boss", collisionTarget.transform.parent.parent, boss.m_boss_id == 39002 ? 15f : 5f, 1f, false, 7f);

            return true;
        }
        return false;
    }

    /// <summary>
    /// 玩家（蛋）受伤
    /// </summary>
    public bool PlayerInjured(GameObject collisionTarget, int attack)
    {
        // 获取玩家属性
        CharacterInfos player = GlobalData.GetCharacterInfosById(collisionTarget.GetComponentInChildren<PlayerTrigger>().playerID);

        // The hero id comes from the PlayerTrigger in the hit object's children; an unknown id or
        // an already dead hero returns false, so the bullet is kept.
        if (player == null)
        {
            return false;
        }

        if (player.isDead)
        {
            return false;
        }

        player.Injured(attack, 0);

        // 受伤死亡
        if (player.isDead)
        {
            // Level 0 is handled as the egg form and goes to OnEggDie; any other level goes to
            // OnCharacterDie.
            if (player.level == 0)
            {
                GameManager.Instance.playerManager.OnEggDie(player.hero_id);
            }
            else
            {
                GameManager.Instance.playerManager.OnCharacterDie(player.hero_id);
            }

            if (AllHeroDead())
            {
                // Setting isStopMove also halts BulletMove from the next frame on and stops
                // distance from growing in GamePlayData.
                PlayerManager.instance.isStopMove = true;
            }
        }
        // 没死，受伤播放动画
        else
        {
            // The camera shakes on every non-lethal hit, even when invincibility or speed-up
            // suppresses the injury effect, number and red flash below.
            PlayerManager.instance.camFollower.CameraShake();

            //无敌状态不受伤，超光速状态不受伤
            if (!player.isInvincible && !player.IsAddSpeed())
            {
                //存在该ID对象，播放受伤动画
                int index = GlobalData.GetCharacterInfosIndexById(player.hero_id);
                // The index from GlobalData is used directly on teamRole, so both must list the
                // heroes in the same order.
                EffectManager.GetInstance().AddEffectOnceFollow("tx_injured", PlayerManager.instance.teamInfo.teamRole[index].transform, 0f, 1f, true, 0f);

                FightFloatText.Instance.CreateFloatText(collisionTarget.transform, attack.ToString());

                Pad_GamePlay.Instance.PlayInjuredFlashRed();
            }
        }

        // True means the hit was consumed, whether or not any injury feedback was shown.
        return true;
    }

    // 所有英雄死亡

    public bool AllHeroDead() 
	{
		// Empty slots are skipped, so an empty or all-null character array counts as all dead.
		bool allDead = true;
		for (int i =0; i< GameAttribute.gameAttribute.currentUseCharacters.Length; i++)
		{
			if (GameAttribute.gameAttribute.currentUseCharacters[i] != null && !GameAttribute.gameAttribute.currentUseCharacters[i].isDead)
			{
				allDead = false;
			}			
		}
		return allDead;
	}

    /// <summary>
    /// 显示游戏结果显示界面
    /// </summary>
    public void ShowUI()
    {
        // While resurrections remain (s_reset_count below ResetCount) the revive panel opens; once
        // they are used up, the results panel opens instead.
        if (GlobalData.s_reset_count < GlobalData.ResetCount)
        {
            Pad_GamePlay.Instance.UI_Resurrection.ShowPad(true);
        }
        else
        {
            Pad_GamePlay.Instance.UI_Calc.ShowPad(true);
        }
    }

    void GamePlayData()
    {
        // Distance grows only while the team is moving and no boss model exists. For example,
        // speed 10 in a 0.02 s frame adds 0.2.
        if ((!PlayerManager.instance.isTeachStopMove) && (!PlayerManager.instance.isStopMove) && (!PlayerManager.instance.isReleaseSkill))
        {
            if (BossManager.s_bossModel_A == null && BossManager.s_bossModel_B == null)
            {
                GlobalData.Distance += GameAttribute.gameAttribute.currentSpeed * Time.deltaTime;
            }
        }
        // Play time counts every frame, including pauses and boss fights.
        GlobalData.PlayTime += Time.deltaTime;

        //BOSS战计时  调整为打完BOSS后不再计时
        if (BossManager.s_bossModel_A != null || BossManager.s_bossModel_B != null)
        {
            // Boss time runs while either boss model reference is set, including during pauses.
            GlobalData.KillBossTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// 显示主Camera
    /// </summary>
    public void ShowMainCamera(bool isRemoveRole = true)
    {
        // The main camera is switched back on first; the loops below then turn off every other
        // camera that may still be active.
        GameManager.Instance.ShowMainCamera(true);

        // Slots can be null, so only existing controllers whose skill camera is active are
        // switched off.
        for (int i = 0; i < PlayerManager.instance.teamInfo.animatorControllers.Length; i++)
        {
            if (PlayerManager.instance.teamInfo.animatorControllers[i] != null)
            {
                if (PlayerManager.instance.teamInfo.animatorControllers[i].skillCamera.gameObject.activeSelf)
                {
                    PlayerManager.instance.teamInfo.animatorControllers[i].skillCamera.gameObject.SetActive(false);
                }
            }
        }

        // Egg death cameras are cleared the same way, so a camera left on by a dying egg does not
        // override the main camera.
        for (int i = 0; i < PlayerManager.instance.teamInfo.eggControllers.Length; i++)
        {
            if (PlayerManager.instance.teamInfo.eggControllers[i] != null)
            {
                if (PlayerManager.instance.teamInfo.eggControllers[i].deathCamera.gameObject.activeSelf)
                {
                    PlayerManager.instance.teamInfo.eggControllers[i].deathCamera.gameObject.SetActive(false);
                }
            }
        }

        // With isRemoveRole false the team models stay visible; otherwise every active team member
        // is deactivated.
        if (isRemoveRole)
        {
            for (int i = 0; i < PlayerManager.instance.teamInfo.teamRole.Length; i++)
            {
                if (PlayerManager.instance.teamInfo.teamRole[i])
                {
                    if (PlayerManager.instance.teamInfo.teamRole[i].activeSelf)
                    {
                        PlayerManager.instance.teamInfo.teamRole[i].transform.SetParent(PlayerManager.instance.teamInfo.teamRole[i].transform.parent);
                        PlayerManager.instance.teamInfo.teamRole[i].SetActive(false);
                    }
                }

            }
        }

        // Boss skill cameras are reached through the BossBase on the boss model's root object, for
        // whichever of the two bosses exists.
        if (BossManager.s_bossModel_A != null)
        {
            BossManager.s_bossModel_A.GetComponent<BossBase>().skillCamera.gameObject.SetActive(false);
        }
        if (BossManager.s_bossModel_B != null)
        {
            BossManager.s_bossModel_B.GetComponent<BossBase>().skillCamera.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 计算游戏分数
    /// </summary>
    public void GetShowScore()
    {
        // Convert.ToInt32 rounds the accumulated distance to the nearest integer, with halves
        // going to the even neighbour, before DataBase combines it with the running score.
        int score = DataBase.Instance.GetGameScores(Convert.ToInt32(GlobalData.Distance), GlobalData.Score);
        // The ADD_SCORE_PER buff derives its bonus from the base score and the two are summed. For
        // example, a base of 1000 with a bonus of 150 stores 1150 in LastScore.
        GlobalData.LastScore = score + BuffManager.GetActualAttributeAddition(BuffManager.BUFF_KIND.ADD_SCORE_PER, score);
    }
}
