/*
 * Runs hero skill casts and one timed skill countdown through static members only. PlayerUseSkill
 * is the coroutine entry point. It locks touch input, starts the skill animation and the hero's
 * sound, and waits until PlayerManager.instance.isReleaseSkill turns false. It then calls the one
 * Use_ method that matches hero_id. Each Use_ method reads the hero's skill ItemData and adds it
 * through BuffManager, on the hero's id when targetType is 1 and on -1 otherwise. The two static
 * fields hold the countdown state: Use_ShiKeLang starts it, and Update_ShiKeLang must be called
 * every frame to run it down and reset it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSkill {

    /// <summary>
    /// Seconds left on the countdown; starts at 5 and InitSkilValue puts it back to 5.
    /// </summary>
    public static float useShiKeLangSkill_time = 5;
    /// <summary>
    /// True while the countdown runs; Update_ShiKeLang does nothing while it is false.
    /// </summary>
    public static bool isUseShiKeLangSkill;

    /// <summary>
    /// Returns the countdown to its idle state; Update_ShiKeLang calls it once the time reaches
    /// zero.
    /// </summary>
    public static void InitSkilValue()
    {
        isUseShiKeLangSkill = false;
        useShiKeLangSkill_time = 5;
    }

    //使用技能
    public static IEnumerator PlayerUseSkill(int index,CharacterInfos hero)
    {
        // The animator comes from the same team slot index, so index must be the slot that holds
        // hero.
        AnimatorController_Character controller = PlayerManager.instance.teamInfo.animatorControllers[index];

        TouchController.isEnableInput = false;
        controller.Skill();
        if (hero.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_XIAOHONG))
        {
            AudioManager.Instance.SoundPlay("sound_xiaohong_skill");
        }
        if (hero.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_XIAOHUANG))
        {
            AudioManager.Instance.SoundPlay("sound_xiaohuang_skill");
        }
        if (hero.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_WONIU))
        {
            AudioManager.Instance.SoundPlay("sound_woniu_skill");
        }
        if (hero.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_JIAKECHONG))
        {
            AudioManager.Instance.SoundPlay("sound_jiakechong_skill");
        }
        if (hero.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_SHIKELANG))
        {
            AudioManager.Instance.SoundPlay("sound_shikelang_skill");
        }
        // Polled once per physics step, so the skill's effect is applied only after the release
        // flag clears; while it stays true, nothing is applied.
        while (PlayerManager.instance.isReleaseSkill)
        {
            yield return new WaitForFixedUpdate();
        }
        // Each check compares hero_id to the enum value converted to int; an id that matches none
        // of them gets the animation but no sound and no effect.
        if (hero.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_XIAOHONG))
        {
            Use_XiaoHong(hero);
        }
        if (hero.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_XIAOHUANG))
        {
            Use_XiaoHang(hero);
        }
        if (hero.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_WONIU))
        {
            Use_WoNiu(hero);
        }
        if (hero.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_JIAKECHONG))
        {
            Use_JiaKeChong(hero);
        }
        if (hero.hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_SHIKELANG))
        {
            Use_ShiKeLang(hero);
        }
        yield return null;
    }
    
 
    //小红
    private static void Use_XiaoHong(CharacterInfos hero)
    {
        ItemData itemData = hero.GetItemDataWithRoleSkillID();
        if (itemData == null) return;
        //增益BUFF
        if (itemData.targetType == (int)ItemTargetType.Self)
        {
            BuffManager.AddBuff(itemData, hero.hero_id);
        }
        //减益BUFF
        else
        {
            BuffManager.AddBuff(itemData, -1);
        }

        // Plays the skill item's effect on every slot that has a character of level above 0; empty
        // and level-0 slots are skipped. The loop is bounded by the animator array, so
        // teamCharacterInfo needs at least that many entries.
        for (int i = 0; i < PlayerManager.instance.teamInfo.animatorControllers.Length; i++)
        {
            if (PlayerManager.instance.teamInfo.teamCharacterInfo[i] == null) continue;
            if (PlayerManager.instance.teamInfo.teamCharacterInfo[i].level == 0) continue;
            PlayerManager.instance.teamInfo.animatorControllers[i].PlayAttackEffect(hero.GetItemDataWithRoleSkillID().itemID);
        }
    }
    //小黄
    private static void Use_XiaoHang(CharacterInfos hero)
    {
        //消除所有子弹
        for (int i = 0; i < GlobalData.s_bulletArray.Count; i++)
        {
            // Only bullets owned by enemies or the boss are flagged; the player's bullets stay.
            // Flagging sets m_isRemove instead of taking them out of the list, so the index loop
            // stays in step.
            if (GlobalData.s_bulletArray[i].m_belongTag == GlobalData.EnemyTagName || GlobalData.s_bulletArray[i].m_belongTag == GlobalData.BossTagName)
            {
                GlobalData.s_bulletArray[i].m_isRemove = true;
            }
        }

        //直接减伤
        List<string> key = new List<string>(GlobalData.s_enemyDictionary.Keys);
        for (int i = 0; i < key.Count; ++i)
        {
            for (int j = 0; j < GlobalData.s_enemyDictionary[key[i]].Count; ++j)
            {
                Enemy enemy = GlobalData.s_enemyDictionary[key[i]][j];
                GameObject enemyObj = enemy.gameObject;
                // Only enemies whose object and animator object are both active are hit. Each one
                // takes ten times the hero's actual attack, with kind 7; for example, an attack of
                // 40 deals 400.
                if (enemyObj.activeSelf && enemy.m_animator.gameObject.activeSelf)
                {
                    GameMountPoint.Instance.EnemyInjured(enemyObj, hero.GatActualAttack() * 10, GameRoleState.STATE_DEAD);
                }
            }
        }
        ItemData itemData = hero.GetItemDataWithRoleSkillID();
        if (itemData == null) return;
        //增益BUFF
        if (itemData.targetType == (int)ItemTargetType.Self)
        {
            BuffManager.AddBuff(itemData, hero.hero_id);
        }
        //减益BUFF
        else
        {
            BuffManager.AddBuff(itemData, -1);
        }
    }
    //挖牛
    private static void Use_WoNiu(CharacterInfos hero)
    {
        ItemData itemData = hero.GetItemDataWithRoleSkillID();
        if (itemData == null) return;
        //增益BUFF
        if (itemData.targetType == (int)ItemTargetType.Self)
        {
            BuffManager.AddBuff(itemData, hero.hero_id);
        }
        //减益BUFF
        else
        {
            BuffManager.AddBuff(itemData, -1);
        }
    }
    //假可穿
    private static void Use_JiaKeChong(CharacterInfos hero)
    {
        ItemData itemData = hero.GetItemDataWithRoleSkillID();
        if (itemData == null) return;
        //增益BUFF
        if (itemData.targetType == (int)ItemTargetType.Self)
        {
            BuffManager.AddBuff(itemData, hero.hero_id);
        }
        //减益BUFF
        else
        {
            BuffManager.AddBuff(itemData, -1);
        }
    }
    //石可狼
    private static void Use_ShiKeLang(CharacterInfos hero)
    {
        // The flag and the label are set before the ItemData check, so the countdown runs even
        // when the hero has no skill item.
        isUseShiKeLangSkill = true;
        Pad_GamePlay.Instance.coolDown.gameObject.SetActive(true);
        Pad_GamePlay.Instance.coolDown.text = ((int)useShiKeLangSkill_time).ToString();
        ItemData itemData = hero.GetItemDataWithRoleSkillID();
        if (itemData == null) return;
        //增益BUFF
        if (itemData.targetType == (int)ItemTargetType.Self)
        {
            BuffManager.AddBuff(itemData, hero.hero_id);
        }
        //减益BUFF
        else
        {
            BuffManager.AddBuff(itemData, -1);
        }
    }

    public static void Update_ShiKeLang()
    {
        if (!isUseShiKeLangSkill) return;
        // Example: with 5 seconds left and a 0.02 second frame, the int cast truncates 4.98 and
        // the label reads 4. Once the time is 0 or below, the state resets and the label is
        // hidden.
        useShiKeLangSkill_time -= Time.deltaTime;
        Pad_GamePlay.Instance.coolDown.text = ((int)useShiKeLangSkill_time).ToString();
        if(useShiKeLangSkill_time<=0)
        {
            InitSkilValue();
            Pad_GamePlay.Instance.coolDown.gameObject.SetActive(false);
        }
    }

}
