/*
 * Holds one hero's runtime stats on top of the role state machine. InitDataBase must run first,
 * because it sets hero_id and loads the hero row into heroData, which GetMaxHp and IsAttack
 * dereference. LoadCharacterInfos then restores progress from SaveData, InitDressAttribute turns
 * the dress ID into bonuses in dress_data, and InitAttribute fills hp to the maximum. During a
 * run, Injured, ReplyHP, the mana shield, the invincible flag and the speed rate change hp, while
 * BuffManager percentages are folded into final attack and maximum hp.
 */
using UnityEngine;

/// <summary>
/// 角色信息
/// </summary>
public class CharacterInfos : GameRoleState
{
    /// <summary> 所有的附加属性</summary>
    public AllExtraAttributesData dress_data;
    /// <summary>
    /// 英雄的基础属性
    /// </summary>
    HeroData heroData;

    public int hero_id = 0;          //角色 id
    /// <summary>
    /// Whole-number multiplier. Any value above 1 counts as a boost, which multiplies GetSpeed and
    /// blocks hp damage in Injured.
    /// </summary>
    int speedRate = 1; //速度倍率 default 是 1倍速度

    int hp = 0;              //角色 hp
    /// <summary>
    /// -1 means no shield; only a positive value absorbs hits in Injured.
    /// </summary>
    int mana_shield = -1;    //魔法盾拦截伤害的剩余强度

    int grow_hp = 0;

    int attack = 0;          //角色攻击力
    int grow_attack = 0;

    public int max_level = 0;    //角色等级上限
    public int bullet_id = 0;    //子弹 id

    public int skill_id = 0;     //技能 id

    float speed = 0;             //角色速度

    public int energy = 0;       //角色能量
    public int level = 0;        //角色等级
    public int exp = 0;          //角色经验值

    public string modelChangedName = string.Empty;
    public int modelChangedIndex = 0;
    public int modelChangedDressID = 0;
    /// <summary>
    /// Seconds accumulated since the last ResetAttackSpace, compared with heroData.attackSpace in
    /// milliseconds.
    /// </summary>
    float attackSpace;           //攻击间隔

    public bool isDead = false;  //死亡状态
    public bool isInvincible = false;  //无敌状态


    /// <summary> 角色半身头像 </summary>
    public string headIconName = string.Empty;

    public CharacterInfos()
    {
        dress_data = new AllExtraAttributesData();
    }

    /// <summary>
    /// 初始化角色数据
    /// </summary>
    /// <param name="_id"></param>
    public void InitDataBase(int _id)
    {
        hero_id = _id;
        ReadDataBase();
    }

    /// <summary>
    /// 初始化角色属性
    /// </summary>
    public void InitAttribute()
    {
        isDead = false;
        isInvincible = false;
        hp = GetMaxHp();
    }

    /// <summary>
    /// 初始化 装备 属性
    /// </summary>
    public void InitDressAttribute()
    {
        // If the dress ID has no fashion row, dress_data keeps whatever bonuses it already had.
        // The fashion's coolDown becomes skill_cd and every percentage field is set to 0.
        FashionData fashion = DataBase.Instance.GetFashionDataByDressIndex(modelChangedDressID);
        if (fashion != null)
        {
            dress_data.InitExtraAttributes(fashion.attack, fashion.HP, fashion.coolDown, 0, 0, 0, 0, 0);
        }
    }

    /// <summary>
    /// 读取数据库信息
    /// </summary>
    void ReadDataBase()
    {
        heroData = DataBase.Instance.GetHeroDataByIndex(hero_id);
        hp = heroData.hp;
        grow_hp =heroData.grow_hp;
        attack = heroData.attack;
        grow_attack = heroData.grow_attack;
        speed = heroData.speed;
        bullet_id = heroData.bullet_id;
        max_level = heroData.max_level;
        skill_id = heroData.skill_id;
        headIconName = heroData.head_icon_name;
    }

    public HeroData GetHeroAttribute()
    {
        return heroData;
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    /// <param name="_hp"></param>
    /// <param name="_energy"></param>
    /// <returns></returns>
    public void Injured(int _hp = 0, int _energy = 0)
    {
        // While the shield is positive it takes the whole hit and hp is untouched, even when the
        // hit exceeds it. A shield of 30 hit by 50 goes to -20, then to -1, and hp stays as it
        // was. A shield of exactly 0 counts as none.
        if(mana_shield > 0)
        {
            mana_shield -=_hp;
            if(mana_shield < 0)
                mana_shield = -1;
        }
        else
        {
            // Damage is skipped while invincible or boosted, but energy is still drained below.
            if(!isInvincible && !IsAddSpeed())
                hp = hp - _hp;
            if (hp <= 0)
                hp = 0;
        }

        energy = energy - _energy;
        if (energy <= 0)
            energy = 0;

        // isDead is only ever set to true here; Resurrection and InitAttribute clear it.
        if (hp <= 0)
            isDead = true;
    }

    /// <summary>
    /// 攻击
    /// </summary>
    /// <param name="deltaTime"></param>
    public bool IsAttack(float deltaTime)
    {
        // Returns true once the total reaches the interval; attackSpace 500 means 0.5 s. It keeps
        // returning true on later calls until ResetAttackSpace zeroes the timer.
        attackSpace = attackSpace + deltaTime;
        if (attackSpace >= heroData.attackSpace / 1000f)
            return true;
        return false;
    }

    /// <summary>
    /// 重置攻击间隔
    /// </summary>
    public void ResetAttackSpace()
    {
        attackSpace = 0;
    }

    public float GetAttackSpace()
    {
        return attackSpace;
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void Resurrection()
    {
        // Refills hp to the current maximum and restarts the attack timer; invincibility, shield
        // and speed rate are left unchanged.
        InitHp();
        isDead = false;
        ResetAttackSpace();
    }

    /// <summary>
    /// 获取角色最终 攻击值
    /// </summary>
    /// <returns></returns>
    public int GatActualAttack()
    {
        // Uses the attack field copied at load, plus growth per level and the dress bonus: 10 + 2
        // × 5 + 3 = 23. BuffManager's addition for that sum is then added.
        int attack_final = attack + grow_attack * level + dress_data.attack;
        attack_final += BuffManager.GetActualAttributeAddition(BuffManager.BUFF_KIND.ADD_ATTACK_PER, attack_final);
        return attack_final;
    }

    /// <summary>
    /// 角色是否在无敌状态（隐身或加速状态）
    /// </summary>
    /// <returns><c>true</c>, if invincible state was ised, <c>false</c> otherwise.</returns>
    public bool IsInvincibleState()
    {
        if (isInvincible || IsAddSpeed())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 初始化 角色 hp
    /// </summary>
    public void InitHp()
    {
        hp = GetMaxHp();
    }

    /// <summary>
    /// 角色 hp
    /// </summary>
    public int GetHp()
    {
        return hp;
    }

    /// <summary>
    /// 获取玩家最大血量
    /// </summary>
    public int GetMaxHp()
    {
        // Recomputed on every call from heroData, level, dress and current buffs, so 100 + 10 × 3
        // + 20 = 150 before buffs. The stored hp is not rescaled when this value changes.
        int maxHp = heroData.hp + heroData.grow_hp * level + dress_data.hp;
        maxHp += BuffManager.GetActualAttributeAddition(BuffManager.BUFF_KIND.ADD_HP_PER, maxHp);
        return maxHp;
    }

    /// <summary>
    /// 角色 速度
    /// </summary>
    public float GetSpeed()
    {
        return speed * speedRate;
    }

    /// <summary>
    /// 回血
    /// </summary>
    /// <param name="per"></param>
    public void ReplyHP(float per)
    {
        // per is a fraction of max hp and the result is truncated, so 0.25 of 150 adds 37; hp is
        // then capped at the maximum. isDead is not cleared here.
        hp = hp + (int)(GetMaxHp() * per);
        if (hp > GetMaxHp())
            hp = GetMaxHp();
    }

    /// <summary>
    /// 设置子弹 id 
    /// </summary>
    /// <param name="_bullet_id"></param>
    public void SetBulletId(int _bullet_id)
    {
        bullet_id = _bullet_id;
    }

    /// <summary>
    /// 重置 子弹 id 
    /// </summary>
    public void ResetBulletId()
    {
        bullet_id = GetHeroAttribute().bullet_id;
    }

    /// <summary>
    /// 设置魔法盾强度 
    /// </summary>
    /// <param name="_hp"></param>
    public void SetManaShieldStrength(int _hp)
    {
        mana_shield = _hp;
    }

    /// <summary>
    /// 重置魔法盾强度
    /// </summary>
    public void ResetManaShieldStrength()
    {
        mana_shield = -1;
    }

    /// <summary>
    /// 设置无敌状态  
    /// </summary>
    /// <param name="isTrue"></param>
    public void SetInvincible(bool isTrue)
    {
        isInvincible = isTrue;
    }

    /// <summary>
    /// 设置速度倍率
    /// </summary>
    /// <param name="rate"></param>
    public void SetSpeedRate(int rate)
    {
        speedRate = rate;
    }

    /// <summary>
    /// 重置 速度倍率
    /// </summary>
    public void ResetSpeedRate()
    {
        speedRate = 1;
    }

    /// <summary>
    /// 是否加速
    /// </summary>
    /// <returns></returns>
    public bool IsAddSpeed()
    {
        return speedRate > 1;
    }

    /// <summary>
    /// 根据角色 技能ID 获取该技能
    /// </summary>
    /// <returns></returns>
    public ItemData GetItemDataWithRoleSkillID()
    {
        SkillData skillData = DataBase.Instance.GetSkillDataByIndexl(skill_id);
        return DataBase.Instance.GetItemDataByItemID(skillData.item_id);
    }
    /// <summary>
    /// 获取 角色技能冷却时间
    /// </summary>
    /// <returns></returns>
    public int GetSkillCollDown()
    {
        // The table cooldown is in milliseconds and is truncated to whole seconds before the dress
        // skill_cd is subtracted: 8500 ms with skill_cd 2 gives 8 − 2 = 6. No lower bound is
        // applied.
        return (int)(DataBase.Instance.GetSkillDataByIndexl(skill_id).cooldown * 0.001f) - dress_data.skill_cd;
    }

    /// <summary>
    /// 克隆一份自己
    /// </summary>
    /// <returns></returns>
    public CharacterInfos Clone()
    {
        // The new instance's own dress_data is replaced by the source's in CopyFrom.
        CharacterInfos info = new CharacterInfos();
        info.CopyFrom(this);
        return info;
    }

    /// <summary>
    /// 拷贝
    /// </summary>
    /// <param name="obj"></param>
    public void CopyFrom(CharacterInfos obj)
    {
        if (obj == null) return;
        // dress_data and heroData are object references, so the copy and the source share them,
        // and a change to one's dress bonuses shows in the other. m_state and m_lastState are not
        // copied, so a clone starts at state 0.
        this.dress_data = obj.dress_data;
        this.heroData = obj.heroData;
        this.hero_id = obj.hero_id;
        this.hp = obj.hp;
        this.grow_hp = obj.grow_hp;
        this.attack = obj.attack;
        this.grow_attack = obj.grow_attack;
        this.max_level = obj.max_level;
        this.bullet_id = obj.bullet_id;
        this.skill_id = obj.skill_id;
        this.speed = obj.speed;
        this.energy = obj.energy;
        this.level = obj.level;
        this.exp = obj.exp;
        this.speedRate = obj.speedRate;
        this.attackSpace = obj.attackSpace;
        this.mana_shield = obj.mana_shield;
        this.isDead = obj.isDead;
        this.isInvincible = obj.isInvincible;
        this.headIconName = obj.headIconName;
        this.modelChangedName = obj.modelChangedName;
        this.modelChangedIndex = obj.modelChangedIndex;
        this.modelChangedDressID = obj.modelChangedDressID;
    }

    /// <summary>
    /// 存储
    /// </summary>
    public void SaveCharacterInfos()
    {
        // Each key is hero_id followed by the field name, so hero 3 stores its level under
        // "3level". hero_id must be set before saving or loading.
        SaveData.SetInt(hero_id + "level", level);
        SaveData.SetInt(hero_id + "exp", exp);
        SaveData.SetInt(hero_id + "energy", energy);

        SaveData.SetString(hero_id + "modelChangedName", modelChangedName);
        SaveData.SetInt(hero_id + "modelChangedIndex", modelChangedIndex);
        SaveData.SetInt(hero_id + "modelChangedDressID", modelChangedDressID);
    }

    /// <summary>
    /// 读取
    /// </summary>
    public void LoadCharacterInfos()
    {
        level = SaveData.GetInt(hero_id + "level");
        exp = SaveData.GetInt(hero_id + "exp");
        energy = SaveData.GetInt(hero_id + "energy");

        modelChangedName = SaveData.GetString(hero_id + "modelChangedName");
        modelChangedIndex = SaveData.GetInt(hero_id + "modelChangedIndex");
        modelChangedDressID = SaveData.GetInt(hero_id + "modelChangedDressID");
    }

    public void SaveChangeDressData(string name, int index,int dress_id)
    {
        // Persists only the three dress keys and does not refresh dress_data; InitDressAttribute
        // must run again for the new dress bonuses to apply.
        modelChangedName = name;
        modelChangedIndex = index;
        modelChangedDressID = dress_id;
        SaveData.SetString(hero_id + "modelChangedName", modelChangedName);
        SaveData.SetInt(hero_id + "modelChangedIndex", modelChangedIndex);
        SaveData.SetInt(hero_id + "modelChangedDressID", modelChangedDressID);
     }
}
