/**
 * 道具的buff
 * StartTime：2018年12月26日
 * 
 * 【BUFF道具类型】
 * 1.子弹变化			ADD_BULLET				data.bulletType
 * 2.复活回复    		ADD_RECOVERY_HP			data.recoverHP
 *  3.子弹爆炸	  无敌一段时间	ADD_INVINCIBLE  当前角色无敌
 * 4.新增收益			ADD_IMMEDIATE_GET				
 * 5.场景传送			ADD_SCENE_JUMP			传送到对应场景
 * 6.属性加成			ADD_ATTRIBUTE_ADDITION	加成区间 1 ~ 10000                      
 * 7.宠物的属性加成		ADD_PET_ATTRIBUTE_ADDITION	加成区间 1 ~ 10000                      
 * 8.移动速度加成		ADD_SPEED				data.speedTimes
 * 
 */
using UnityEngine;
using System.Collections.Generic;

/// buff管理类
public class BuffManager
{
    /// 存放道具ID与 buff类
    public static Dictionary<int, Buff> player_buff = new Dictionary<int, Buff>();

    /// 攻击附加百分比
    public static int attack_addition = 0;
    /// 血量附加百分比
    public static int hp_addition = 0;
    /// 分数附加百分比
    public static int score_addition = 0;
    /// 金币附加百分比
    public static int coin_addition = 0;
    ///食物附加百分比
    public static int food_addition = 0;

    /// <summary>
    /// Name of the scene that was active when a teleport buff started; ResetSceneJump loads it
    /// again when that buff ends.
    /// </summary>
    private static string s_last_scene_name;

    /// 属性加成类型
    public enum BUFF_KIND
    {
        /// <summary>
        /// These values line up with ItemData.attributeAdditionType, which is cast to this enum.
        /// ADD_NULL matches no case in the switches below, so it yields a zero bonus in
        /// GetActualAttributeAddition.
        /// </summary>
        ADD_NULL = -1,         //基础属性
        ADD_ATTACK_PER = 1,    //攻击加成
        ADD_HP_PER = 2,        //HP加成
        ADD_SCORE_PER = 3,     //分数
        ADD_COIN_PER = 4,      //金币
        ADD_FOOD_PER = 5       //食物
    }

    /// <summary>
    /// 清除BUFF
    /// </summary>
    private static void RemoveBuff()
    {
        // Keys are copied first because removing from a Dictionary while enumerating it throws.
        // Buff.ResetTimer calls this after flagging itself, so it sweeps every entry whose
        // isRemove is set.
        List<int> tempKeys = new List<int>(player_buff.Keys);
        foreach (int key in tempKeys)
        {
            if (player_buff[key].isRemove)
            {
                player_buff.Remove(key);
            }
        }
    }

    /// <summary>
    /// 清除BUFF
    /// </summary>
    /// <param name="buff_id"></param>
    private static void RemoveBuff(int buff_id)
    {
        // Ends a buff early by running its ResetTimer, which reverts its effect and then removes
        // it; an unknown ID does nothing.
        if (player_buff.ContainsKey(buff_id))
        {
            player_buff[buff_id].ResetTimer();
        }
    }

    public static void RemoveAllBuff()
    {
        // Cancels each timer and drops each entry without running the reset callbacks, so effects
        // already applied, such as speed or attribute bonuses, are not reverted by this call.
        List<int> tempKeys = new List<int>(player_buff.Keys);
        foreach (int key in tempKeys)
        {
            TimerManager.RemoveTimerEvent(player_buff[key].timer_id);
            player_buff.Remove(key);
        }
    }

    /// <summary>
    /// 清除非持续的BUFF
    /// </summary>
    public static void RemoveNotContinueBuff()
    {
        List<int> tempKeys = new List<int>(player_buff.Keys);
        foreach (int key in tempKeys)
        {
            // A second of -1 marks a buff with no timer, which this leaves in place. The
            // ContainsKey check is needed because a reset callback can remove other entries
            // mid-loop, as ResetSceneJump does with key 17001.
            if (player_buff.ContainsKey(key) && player_buff[key].second != -1)
            {
                player_buff[key].ResetTimer();
            }
        }

        // Clears the matching icons after all timed buffs have been ended.
        Pad_GameBuff.Instance.RemoveNotContinueBuffIcon();
    }


    /// <summary>
    /// BUFF覆盖处理
    /// </summary>
    /// <param name="data"></param>
    private static void BuffCover(ItemData data)
    {
        //清除相同的道具
        if (player_buff.ContainsKey(data.itemID))
        {
            // Drops the old entry and its timer without calling its reset callback, so the caller
            // can add a fresh buff under the same key without Add throwing on a duplicate.
            TimerManager.RemoveTimerEvent(player_buff[data.itemID].timer_id);
            player_buff.Remove(data.itemID);
        }
    }

    //判断是否buff类型相同(如果同类的buff存在  那么重置)    返回存在的buff的id
    private static bool SameBuffType(int item_type, out int item_id)
    {
        // Returns the first entry found whose item_type matches; if there are several, which one
        // is found depends on dictionary enumeration order. item_id is 0 when nothing matches.
        item_id = 0;
        List<int> tempKeys = new List<int>(player_buff.Keys);
        foreach (int key in tempKeys)
        {
            if (player_buff[key].item_type == item_type)
            {
                item_id = player_buff[key].item_id;
                return true;
            }
        }
        return false;
    }

    //策划需求：buff生效之后，拾取相同道具，持续时间在原有基础上叠加【暂时不用】
    private static void BuffTacticsFuse(ItemData data)
    {
        // Extends an active buff of the same item: the timer's current value plus continueSeconds
        // is written back, so 4 plus 10 gives 14.
        if (player_buff.ContainsKey(data.itemID))
        {
            int time = TimerManager.GetRunTimerEvent(player_buff[data.itemID].timer_id);
            time += data.continueSeconds;
            TimerManager.ModifyTimerEvent(player_buff[data.itemID].timer_id, time);
        }
    }

    /// <summary>
    /// 增加BUFF
    /// </summary>
    /// <param name="data"></param>
    public static void AddBuff(ItemData data, int hero_id = -1)
    {
        // A null item is ignored, as is any itemType with no case below; hero_id only matters for
        // recovery items.
        if (data == null) return;

        switch (data.itemType)
        {
            case (int)itemType.ADD_BULLET:
                AddBulletBuff(data, data.continueSeconds);
                break;
            case (int)itemType.ADD_RECOVERY_HP:
                AddRecoveryBuff(data, hero_id);
                break;
            case (int)itemType.ADD_INVINCIBLE:
                AddInvincibleBuff(data, data.continueSeconds);
                break;
            case (int)itemType.ADD_IMMEDIATE_GET:
                AddIncome(data);
                break;
            case (int)itemType.ADD_SCENE_JUMP:
                AddSceneJump(data);
                break;
            case (int)itemType.ADD_ATTRIBUTE_ADDITION:
                AddAttributeAddition(data, data.continueSeconds);
                break;
            // Pet attribute items reach AddAttributeAddition here rather than
            // AddPetAttributeAddition, so they get no level_per bonus on this path.
            case (int)itemType.ADD_PET_ATTRIBUTE_ADDITION:
                AddAttributeAddition(data, data.continueSeconds);
                break;
            case (int)itemType.ADD_SPEED:
                AddSpeedBuff(data, data.continueSeconds);
                break;
        }
    }

    //1.子弹变化
    public static void AddBulletBuff(ItemData data, int scend)
    {
        // Any buff of the same item type is cancelled first without ResetBullet, so a new bullet
        // item replaces the old timer instead of stacking; UseBullet then overwrites the bullet
        // data directly.
        BulletCover(data.itemType);

        Buff tempBuff = new Buff(scend, data.itemID,data.itemType, ResetBullet);
        player_buff.Add(data.itemID, tempBuff);

        UseBullet(data);

        if (Pad_GameBuff.Instance)
            Pad_GameBuff.Instance.HasItemBulletType(data.itemID, data.itemType, scend);
    }

    private static void UseBullet(ItemData data)
    {
        // Each non-null hero controller is matched against every bullet row of the item's
        // bulletType by hero_id and hero_index. The swap effect plays on every non-null
        // controller, even when no row matches.
        BulletData[] bulletData = DataBase.Instance.GetBulletDataByBulletType(data.bulletType);

        for (int i = 0; i < PlayerManager.instance.teamInfo.animatorControllers.Length; ++i)
        {
            if (PlayerManager.instance.teamInfo.animatorControllers[i] == null) continue;
            for (int j = 0; j < bulletData.Length; ++j)
            {
                if (PlayerManager.instance.teamInfo.animatorControllers[i].heroBullet.m_characterInfo.hero_id == bulletData[j].hero_index)
                {
                    PlayerManager.instance.teamInfo.animatorControllers[i].heroBullet.InitBulletData(bulletData[j].index);
                }
            }
            EffectManager.GetInstance().AddEffectOnceFollow("tx_prop_huanwuqi", PlayerManager.instance.teamInfo.animatorControllers[i].transform);
        }
    }

    /// <summary>
    /// Timer callback for bullet buffs: restores each present hero's default bullet.
    /// </summary>
    private static void ResetBullet()
    {
        for (int i = 0; i < PlayerManager.instance.teamInfo.animatorControllers.Length; ++i)
        {
            if (PlayerManager.instance.teamInfo.animatorControllers[i] == null) continue;
            if (PlayerManager.instance.teamInfo.animatorControllers[i].heroBullet != null)
                PlayerManager.instance.teamInfo.animatorControllers[i].heroBullet.ResetBulletData();
        }
    }
    
    private static void BulletCover(int item_type)
    {
        List<int> tempKeys = new List<int>(player_buff.Keys);
        foreach (int key in tempKeys)
        {
            if (player_buff[key].item_type == item_type)
            {
                TimerManager.RemoveTimerEvent(player_buff[key].timer_id);
                player_buff.Remove(key);
            }
        }
    }


    //2.1.复活恢复   直接使用
    private static void AddRecoveryBuff(ItemData data, int hero_id = -1)
    {
        UseRecovery(data, hero_id);
    }

    private static void UseRecovery(ItemData data, int hero_id)
    {
        // With hero_id -1, every living current character is healed. recoverHP is in
        // ten-thousandths, so 3000 heals 0.3 through ReplyHP.
        if (hero_id == -1)
        {
            int slot = 0;
            foreach (CharacterInfos _info in GameAttribute.gameAttribute.currentUseCharacters)
            {
                if (_info != null && !_info.isDead)
                {
                    _info.ReplyHP(data.recoverHP / 10000f);
                    EffectManager.GetInstance().AddEffectOnceFollow("tx_prop_jiaxue", PlayerManager.instance.teamInfo.teamRole[slot].gameObject.transform);
                }
                // slot also advances for null and dead entries, which keeps it aligned with the
                // teamRole indexes.
                ++slot;
            }
        }
        else
        {
            // A specific hero is healed without the isDead check, and its team index picks the
            // transform for the effect.
            CharacterInfos _info = GlobalData.GetCharacterInfosById(hero_id);
            _info.ReplyHP(data.recoverHP / 10000f);
            int index = GlobalData.GetCharacterInfosIndexById(hero_id);
            EffectManager.GetInstance().AddEffectOnceFollow("tx_prop_jiaxue", PlayerManager.instance.teamInfo.teamRole[index].gameObject.transform);
        }
    }

    //3.子弹爆炸	  无敌一段时间	ADD_INVINCIBLE  当前角色无敌
    public static void AddInvincibleBuff(ItemData data, int scend)
    {
        // The lookup uses the fixed key 13003 rather than data.itemID, so extension happens only
        // when a buff stored under that key is active.
        int __id = 13003;
        if (player_buff.ContainsKey(__id))
        {
            // Adds the new item's seconds to the running timer. The icon gets the total, while the
            // shield is shown again for only scend seconds.
            int time = TimerManager.GetRunTimerEvent(player_buff[__id].timer_id);
            time += data.continueSeconds;
            TimerManager.ModifyTimerEvent(player_buff[__id].timer_id, time);

            //再次使用,则可再次激活护盾
            EffectManager.GetInstance().AddEffectShield(PlayerManager.instance.teamInfo.effectShieldPos, scend);

            if (Pad_GameBuff.Instance)
                Pad_GameBuff.Instance.HasItemId(__id, time);
        }
        else
        {
            // Otherwise a new entry is added under data.itemID and invincibility is turned on for
            // each present current character; ResetInvincible turns it off when the timer fires.
            BuffCover(data);
            Buff tempBuff = new Buff(scend, data.itemID, data.itemType, ResetInvincible);
            player_buff.Add(data.itemID, tempBuff);
            UseInvincible();
            EffectManager.GetInstance().AddEffectShield(PlayerManager.instance.teamInfo.effectShieldPos, scend);
            if (Pad_GameBuff.Instance)
                Pad_GameBuff.Instance.HasItemId(data.itemID, scend);
        }   
    }

    private static void UseInvincible()
    {
        foreach (CharacterInfos _info in GameAttribute.gameAttribute.currentUseCharacters)
        {
            if (_info != null) _info.SetInvincible(true);
        }
    }

    private static void ResetInvincible()
    {
        foreach (CharacterInfos _info in GameAttribute.gameAttribute.currentUseCharacters)
        {
            if (_info != null) _info.SetInvincible(false);
        }
    }

    //7.增加移速
    public static void AddSpeedBuff(ItemData data, int scend)
    {
        int __id = -1;
        // Speed items of any ID extend the first active speed buff instead of adding another one,
        // so this path keeps a single speed entry. The rush effect is replayed for the total time.
        if (SameBuffType(data.itemType, out __id))
        {
            int time = TimerManager.GetRunTimerEvent(player_buff[__id].timer_id);
            time += data.continueSeconds;
            TimerManager.ModifyTimerEvent(player_buff[__id].timer_id, time);
            EffectManager.GetInstance().AddEffectFollow("tx_prop_chongci", PlayerManager.instance.teamInfo.effectShieldPos, 0f, time, true);

            if (Pad_GameBuff.Instance)
                Pad_GameBuff.Instance.HasItemId(__id, time);
        }
        else
        {
            BuffCover(data);
            Buff tempBuff = new Buff(scend, data.itemID, data.itemType, ResetAddSpeed);
            player_buff.Add(data.itemID, tempBuff);
            UseAddSpeed(data);
            EffectManager.GetInstance().AddEffectFollow("tx_prop_chongci", PlayerManager.instance.teamInfo.effectShieldPos, 0f, scend, true);
            if (Pad_GameBuff.Instance)
                Pad_GameBuff.Instance.HasItemId(data.itemID, scend);
        }

        // The rush sound plays on both paths.
        AudioManager.Instance.SoundPlay("sound_keep_rush");
    }

    private static void UseAddSpeed(ItemData data)
    {
        foreach (CharacterInfos _info in GameAttribute.gameAttribute.currentUseCharacters)
        {
            if (_info != null)
                _info.SetSpeedRate(data.speedTimes);
        }
        // Training characters get the same rate as the current ones.
        foreach (CharacterInfos _info in GameAttribute.gameAttribute.trainingCharacters)
        {
            if (_info != null)
                _info.SetSpeedRate(data.speedTimes);
        }
        // currentSpeed is refreshed from slot 0 after the change, so slot 0 must be filled.
        GameAttribute.gameAttribute.currentSpeed = GameAttribute.gameAttribute.currentUseCharacters[0].GetSpeed();
    }

    private static void ResetAddSpeed()
    {
        foreach (CharacterInfos _info in GameAttribute.gameAttribute.currentUseCharacters)
        {
            if (_info != null)
                _info.ResetSpeedRate();
        }
        foreach (CharacterInfos _info in GameAttribute.gameAttribute.trainingCharacters)
        {
            if (_info != null)
                _info.ResetSpeedRate();
        }
        GameAttribute.gameAttribute.currentSpeed = GameAttribute.gameAttribute.currentUseCharacters[0].GetSpeed();
    }

    //8.增加收益
    private static void AddIncome(ItemData data)
    {
        // immediateGetType picks the currency: 1 is coins with the coin bonus, 2 is diamonds with
        // ADD_NULL and therefore no bonus, 3 is food with the food bonus. For example, 200 coins
        // at coin_addition 1500 gives 200 + 30. Other types add nothing.
        if (data.immediateGetType == 1)
        {
            GlobalData.Coin += data.immediateGetNumb + GetActualAttributeAddition(BUFF_KIND.ADD_COIN_PER, data.immediateGetNumb);
        }
        if (data.immediateGetType == 2)
        {
            GlobalData.Diamond += data.immediateGetNumb + GetActualAttributeAddition(BUFF_KIND.ADD_NULL, data.immediateGetNumb);
        }
        if (data.immediateGetType == 3)
        {
            GlobalData.FoodProp += data.immediateGetNumb + GetActualAttributeAddition(BUFF_KIND.ADD_FOOD_PER, data.immediateGetNumb);
        }
    }

    //9.场景传送
    private static void AddSceneJump(ItemData data)
    {
        //记录当前场景
        s_last_scene_name = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        BuffCover(data);
        Buff tempBuff = new Buff(data.continueSeconds, data.itemID, data.itemType, ResetSceneJump);
        player_buff.Add(data.itemID, tempBuff);
        if (Pad_GameBuff.Instance)
            Pad_GameBuff.Instance.HasItemId(data.itemID, data.continueSeconds);

        // Runs after the buff is stored, so the timer that brings the player back is already
        // running when the jump starts, and s_last_scene_name is already recorded.
        UseSceneJump();

        AudioManager.Instance.SoundPlay("sound_get_transfer");
    }

    private static void UseSceneJump()
    {
        ///隐藏预警UI
        Pad_BossUI.Instance.HideWarning();

        // Scene state is saved before leaving so that ResetSceneJump can restore it with
        // LoadScene.
        SaveSceneInfo.Instance.SaveScene();
        SceneLoad.Instance.StartJumpScene("SpecialRank");
        // The trigger set here hides the endless object generator and adds item 17001's buff
        // through AddBuff.
        SceneLoad.Instance.trigger = () =>
        {
            GameManager.Instance.infiniteObjectGenerator.gameObject.SetActive(false);

            ItemData itemData = DataBase.Instance.GetItemDataByItemID(17001);
            AddBuff(itemData);//---战斗场景时间滴滴滴的效果
        };
        
    }

    private static void ResetSceneJump()
    {
        // Timer callback for the teleport: loads the recorded scene, then the trigger restores the
        // saved scene state and turns the generator back on.
        SceneLoad.Instance.StartJumpScene(s_last_scene_name);
        SceneLoad.Instance.trigger = () =>
        {
            SaveSceneInfo.Instance.LoadScene();

            GameManager.Instance.infiniteObjectGenerator.gameObject.SetActive(true);
            GameManager.Instance.infiniteObjectGenerator.ResetLightingMaps();
        };

        //当boss未死亡，显示预警
        if (GlobalData.s_threat_value >= GlobalData.s_threat_max_value)
        {
            // The boss warning is shown again when the threat value has reached its maximum.
            Pad_BossUI.Instance.ResultWarning();
        }
        
        // Ends item 17001's buff early through its own ResetTimer, so its callback runs.
        RemoveBuff(17001);//---战斗场景时间滴滴滴的效果
    }

    //10.属性加成
    public static void AddAttributeAddition(ItemData data, int scend)
    {
        // Picking up an active item again extends its timer without adding the percentage a second
        // time. A timer value of -1 is written back unchanged, so no time is added in that case.
        if (player_buff.ContainsKey(data.itemID))
        {
            int time = TimerManager.GetRunTimerEvent(player_buff[data.itemID].timer_id);
            if(time != -1){
                time += data.continueSeconds;
            }
            
            TimerManager.ModifyTimerEvent(player_buff[data.itemID].timer_id, time);

            if (Pad_GameBuff.Instance && data.isShowBuff == 1)
                Pad_GameBuff.Instance.HasBuffValue(data.itemID, data.attributeAdditionType, time);
        }
        else
        {
            // The int callback receives item_id so that ResetAttributeAddition can look the item
            // up again and subtract the same amount.
            Buff tempBuff = new Buff(scend, data.itemID, data.itemType, item_id => ResetAttributeAddition(item_id));
            player_buff.Add(data.itemID, tempBuff);
            UseAttributeAddition(data);
            if (Pad_GameBuff.Instance && data.isShowBuff == 1)
                Pad_GameBuff.Instance.HasBuffValue(data.itemID, data.attributeAdditionType, scend);
        }   
    }

    //11.宠物的属性加成-----没有互斥
    public static void AddPetAttributeAddition(ItemData data, int level_per)
    {
        // Replaces any entry with the same ID, dropping its timer without calling its reset, then
        // applies the item's percentage plus level_per.
        BuffCover(data);
        // The lambda captures level_per, so the reset subtracts exactly what UseAttributeAddition
        // added.
        Buff tempBuff = new Buff(data.continueSeconds, data.itemID, data.itemType, item_id => ResetAttributeAddition(item_id, level_per));
        player_buff.Add(data.itemID, tempBuff);
        UseAttributeAddition(data, level_per);
        if (Pad_GameBuff.Instance && data.isShowBuff == 1)
            Pad_GameBuff.Instance.HasBuffValue(data.itemID, data.attributeAdditionType, data.continueSeconds);
    }

    private static void UseAttributeAddition(ItemData data, int level_per = 0)
    {
        // Counters are in ten-thousandths: attributeAdditionPer 500 with level_per 100 adds 600,
        // which GetActualAttributeAddition reads as 6%.
        switch ((BUFF_KIND)data.attributeAdditionType)
        {
            case BUFF_KIND.ADD_ATTACK_PER:
                attack_addition += data.attributeAdditionPer+ level_per;
                break;
            case BUFF_KIND.ADD_HP_PER:
                hp_addition += data.attributeAdditionPer + level_per;
                //加血
                for(int i = 0; i < GameAttribute.gameAttribute.currentUseCharacters.Length; ++i)
                {
                    // The HP kind also heals each living current character right away by the same
                    // fraction, so 600 heals 0.06. The later reset lowers only the counter, not
                    // the healed HP.
                    if (GameAttribute.gameAttribute.currentUseCharacters[i] != null && !GameAttribute.gameAttribute.currentUseCharacters[i].isDead)
                    {
                        GameAttribute.gameAttribute.currentUseCharacters[i].ReplyHP((data.attributeAdditionPer + level_per) / 10000f);
                    }
                }
                break;
            case BUFF_KIND.ADD_SCORE_PER:
                score_addition += data.attributeAdditionPer + level_per;
                break;
            case BUFF_KIND.ADD_COIN_PER:
                coin_addition += (data.attributeAdditionPer + level_per);
                break;
            case BUFF_KIND.ADD_FOOD_PER:
                food_addition += (data.attributeAdditionPer + level_per);
                break;
        }
    }
    private static void ResetAttributeAddition(int item_id, int level_per = 0)
    {
        // Reads the item from the table again instead of storing its values, so the subtraction
        // matches only if the row and level_per are unchanged since the buff was applied.
        ItemData data = DataBase.Instance.GetItemDataByItemID(item_id);
        switch ((BUFF_KIND)data.attributeAdditionType)
        {
            case BUFF_KIND.ADD_ATTACK_PER:
                attack_addition -= data.attributeAdditionPer + level_per;
                break;
            case BUFF_KIND.ADD_HP_PER:
                hp_addition -= data.attributeAdditionPer + level_per;
                break;
            case BUFF_KIND.ADD_SCORE_PER:
                score_addition -= data.attributeAdditionPer + level_per;
                break;
            case BUFF_KIND.ADD_COIN_PER:
                coin_addition -= data.attributeAdditionPer + level_per;
                break;
            case BUFF_KIND.ADD_FOOD_PER:
                food_addition -= data.attributeAdditionPer + level_per;
                break;
        }
    }

    /// <summary>
    /// 通过道具ID获得属性累计
    /// </summary>
    /// <param name="item_id"></param>
    /// <returns></returns>
    public static int GetAttributeValue(int item_id)
    {
        // Returns the total counter for the item's kind, summed over every active buff of that
        // kind, not this item's own share; unmatched kinds give 0.
        ItemData data = DataBase.Instance.GetItemDataByItemID(item_id);
        switch ((BUFF_KIND)data.attributeAdditionType)
        {
            case BUFF_KIND.ADD_ATTACK_PER:
                return attack_addition;
            case BUFF_KIND.ADD_HP_PER:
                return hp_addition;
            case BUFF_KIND.ADD_SCORE_PER:
                return score_addition;
            case BUFF_KIND.ADD_COIN_PER:
                return coin_addition;
            case BUFF_KIND.ADD_FOOD_PER:
                return food_addition;
        }
        return 0;
    }

    /// <summary>
    /// 初始化属性增益
    /// </summary>
    public static void InitAttributeAddition()
    {
        // Zeroes only the five counters; entries in player_buff and their timers stay as they are.
        attack_addition = 0;
        hp_addition = 0;
        score_addition = 0;
        coin_addition = 0;
        food_addition = 0;
    }

    public static int GetActualAttributeAddition(BUFF_KIND buff_kind, int need_add_num)
    {
        // The result is the bonus alone, not base plus bonus: need_add_num 150 at coin_addition
        // 1000 gives 150 * 0.1 = 15. Convert.ToInt32 rounds to the nearest integer with ties to
        // even, and ADD_NULL or any other kind gives 0.
        int addition = 0;

        switch (buff_kind)
        {
            case BUFF_KIND.ADD_ATTACK_PER:
                addition = System.Convert.ToInt32(need_add_num * (attack_addition * 0.0001f));
                break;
            case BUFF_KIND.ADD_HP_PER:
                addition = System.Convert.ToInt32(need_add_num * (hp_addition * 0.0001f));
                break;
            case BUFF_KIND.ADD_SCORE_PER:
                addition = System.Convert.ToInt32(need_add_num * (score_addition * 0.0001f));
                break;
            case BUFF_KIND.ADD_COIN_PER:
                addition = System.Convert.ToInt32(need_add_num * (coin_addition * 0.0001f));
                break;
            case BUFF_KIND.ADD_FOOD_PER:
                addition = System.Convert.ToInt32(need_add_num * (food_addition * 0.0001f));
                break;
        }

        return addition;
    }

    /// <summary>
    /// Buff
    /// </summary>
    public class Buff {
        public delegate void VoidDelegate();
        public delegate void IntDelegate(int item_id);

        /// <summary>
        /// Each constructor sets one of these two callbacks; ResetTimer runs whichever is non-null.
        /// </summary>
        private VoidDelegate voidDelegate;
        private IntDelegate intDelegate;
        public int timer_id; //计时器id
        public bool isRemove; //是否移除
        public int item_id;  //增益的道具id
        public int item_type;  //增益的道具类型
        public int second;  //变化的时长
        public Buff(int continueSeconds, int _item_id, int _item_type, VoidDelegate func)
        {
            voidDelegate = func;
            item_type = _item_type;
            item_id = _item_id;
            second = continueSeconds;
            // A value of -1 means the buff has no timer and never ends on its own. timer_id then
            // stays 0, and RemoveNotContinueBuff skips the buff.
            if (second != -1)
            {
                // When the timer fires it calls ResetTimer, the same path used to end a buff
                // early.
                timer_id = TimerManager.CreateTimerEvent(ResetTimer, continueSeconds, false);
            }      
        }

        public Buff(int continueSeconds, int _item_id, int _item_type, IntDelegate func)
        {
            intDelegate = func;
            item_type = _item_type;
            item_id = _item_id;
            second = continueSeconds;
            if (second != -1)
            {
                timer_id = TimerManager.CreateTimerEvent(ResetTimer, continueSeconds, false);
            }
        }

        public void ResetTimer()
        {
            // The buff is flagged first so the RemoveBuff sweep at the end finds this entry.
            // Removing the timer keeps a buff that was ended early from being reset again by its
            // own timer.
            isRemove = true;
            //清除计时器事件
            TimerManager.RemoveTimerEvent(timer_id);
            //重置buff属性
            if (voidDelegate != null)
                voidDelegate();
            if (intDelegate != null)
                intDelegate(item_id);
            //从buff键值对中移除
            RemoveBuff();
        }
    }
}
