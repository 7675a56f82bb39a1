/*
 * Flat and percentage bonuses that equipment adds to a hero. CharacterInfos adds attack and hp to
 * its attack and max-hp totals and subtracts skill_cd, in seconds, from the skill cooldown.
 * InitExtraAttributes overwrites all eight fields at once, and Reset returns them to the
 * constructor's zeros.
 */
using UnityEngine;

/// <summary>
/// 当前等级的道具 附加属性
/// </summary>
public class AllExtraAttributesData
{
    /// <summary> 额外攻击力 </summary>
    public int attack;

    /// <summary>先前等级 实际hp</summary>
    public int hp;

    /// <summary>技能冷却时间 </summary>
    public int skill_cd;

    /// <summary>时间攻击力% </summary>
    public float attack_per;

    /// <summary>时间hp% </summary>
    public float hp_per;

    /// <summary>技能冷却时间% </summary>
    public float skill_cd_per;

    /// <summary>额外金币 % </summary>
    public float coin_per;

    /// <summary>额外 分数倍率 </summary>
    public float score_per;

    public AllExtraAttributesData()
    {
        attack = 0;
        hp = 0;
        skill_cd = 0;
        attack_per = 0;
        hp_per = 0;
        skill_cd_per = 0;
        coin_per = 0;
        score_per = 0;
    }

    /// <summary>
    /// 初始化附加属性
    /// </summary>
    /// <param name="_attack"></param>
    /// <param name="_hp"></param>
    /// <param name="_skill_cd"></param>
    /// <param name="_attack_per"></param>
    /// <param name="_hp_per"></param>
    /// <param name="_skill_cd_per"></param>
    /// <param name="_coin_per"></param>
    /// <param name="_score_per"></param>
    public void InitExtraAttributes(int _attack, int _hp, int _skill_cd, float _attack_per, float _hp_per, float _skill_cd_per, float _coin_per, float _score_per)
    {
        // Each call replaces the previous values rather than adding to them, so switching dress
        // drops the old bonuses.
        attack = _attack;
        hp = _hp;
        skill_cd = _skill_cd;
        // CharacterInfos.InitDressAttribute passes 0 for all five percentage fields.
        attack_per = _attack_per;
        hp_per = _hp_per;
        skill_cd_per = _skill_cd_per;
        coin_per = _coin_per;
        score_per = _score_per;
    }

    /// <summary>
    /// 重置为默认
    /// </summary>
    public void Reset()
    {
        attack = 0;
        hp = 0;
        skill_cd = 0;
        attack_per = 0;
        hp_per = 0;
        skill_cd_per = 0;
        coin_per = 0;
        score_per = 0;
    }

}
