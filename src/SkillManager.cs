/*
 * Drives one enemy's special skill from SkillData looked up by id. GetFrontCondition checks the
 * enemy's HP against the skill's threshold. On the first hit it spawns a follow effect, turns the
 * enemy toward the team's shield point and stores that direction. For skill type 1, Update then
 * moves the enemy along that direction each frame. Once the enemy is within 2 units on the ground
 * plane, it explodes once and hurts nearby heroes. ResultSkill clears both flags so the skill can
 * run again.
 */
using UnityEngine;
using DG.Tweening;


public class SkillManager  {

    /// <summary>
    /// An id of 0 means no skill: InitSkillData skips the lookup, and the condition checks return
    /// false.
    /// </summary>
    public int    m_skill_id;
    //1-踩地雷 2-子弹 3-buff开始3秒前发射
    public int    m_skillType;
    public SkillData     m_skillData;
    private EffectFollow m_particalFollow;
    private Vector3 forword_dir;
    /// <summary>
    /// Guards the explosion in Update so it happens at most once until ResultSkill is called.
    /// </summary>
    private bool isUseSkill;
    //标记技能特效是否已生成
    public bool isUseEffect;


    public void InitSkillData(int skill_id)
    {
        m_skill_id = skill_id;
        // With id 0, m_skillData is not loaded and m_skillType keeps its current value.
        if(m_skill_id ==0)
        {
            return;
        }
        m_skillData = DataBase.Instance.GetSkillDataByIndexl(m_skill_id);
        m_skillType = m_skillData.skill_type;      
    }

    public bool IsContinuedTime()
    {
        if(m_skill_id ==0)
        {
            return false;
        }
        // True only when a continued effect is named and no once effect is; "0" marks an unused
        // effect name.
        if(!m_skillData.front_continued_effect.Equals("0")&&m_skillData.front_once_effect.Equals("0"))
        {
            return true;
        }
        return false;
    }

    public bool GetFrontCondition(Enemy enemy)
    {
        if(m_skill_id ==0)
        {
            return false;
        }
        // front_hp is in ten-thousandths of max HP. With front_hp 3000 and max HP 1000 the
        // threshold is 300, so the skill triggers at HP 299. The method returns true on every call
        // while HP stays below the threshold, but the setup inside runs only once.
        if (m_skillData.front_condition == 1 && enemy.m_attribute.GetHp()<enemy.m_attribute.GetMaxHp()*m_skillData.front_hp*0.0001f)
        {
            if(!isUseEffect)
            { 
                    if (this.IsContinuedTime())
                    {
                        m_particalFollow = EffectManager.GetInstance().AddEffectOnceFollow(m_skillData.front_continued_effect, enemy.transform, 1f, 10f, true, 0f);
                    }
                // forword_dir is set only here, so until the condition is met Update moves the
                // enemy by a zero vector.
                forword_dir = (PlayerManager.instance.teamInfo.effectShieldPos.position - enemy.transform.position).normalized;
                enemy.transform.DORotateQuaternion(Quaternion.LookRotation(forword_dir), 0.1f);
                enemy.SetEnemyState(GameRoleState.STATE_RUN);
                if (m_skillData.skill_type == 1)
                {
                    AudioManager.Instance.SoundPlay("sound_mayi_warning");
                }
                    isUseEffect = true;
            }
            return true;
        }
        return false;
    }

    public void ResultSkill()
    {
        isUseSkill = false;
        isUseEffect = false;
    }

    public void DestroyPartical()
    {
        if (m_particalFollow != null)
        {
            LoadTools.DestroyPoolPrefab(GlobalData.EffectPoolName,m_particalFollow.gameObject);
            m_particalFollow = null;
        }
    }

    public void Update(float deltaTime ,Transform transform,Enemy enemy)
    {
        if(m_skillType ==1)
        {
            transform.position += forword_dir * (m_skillData.speed * deltaTime);
            // Distance is measured on x and z only, so a height difference does not delay the
            // explosion.
            if (Vector2.Distance(new Vector2(PlayerManager.instance.teamInfo.effectShieldPos.position.x,PlayerManager.instance.teamInfo.effectShieldPos.position.z), new Vector2(transform.position.x, transform.position.z)) < 2)
            {
                    DestroyPartical();                  
                //过去的技能伤害
                if (!isUseSkill)
                {
                    for (int j = 0; j < PlayerManager.instance.teamInfo.teamRole.Length; j++)
                    {
                        // Each team role within skill_injrned_range takes the enemy's actual
                        // attack; the enemy itself then takes 999999 damage of kind 7.
                        if (Vector3.Distance(transform.position, PlayerManager.instance.teamInfo.teamRole[j].transform.position) < m_skillData.skill_injrned_range)
                        {
                            GameMountPoint.Instance.PlayerInjured(PlayerManager.instance.teamInfo.teamRole[j], enemy.m_attribute.GatActualAttack());                       
                        }
                    }
                    GameMountPoint.Instance.EnemyInjured(enemy.gameObject,999999,GameRoleState.STATE_DEAD);
                    EffectManager.GetInstance().AddEffectOnceFollow("tx_zibao", enemy.transform, 2f, 1f, true, 0f);                    
                    AudioManager.Instance.SoundPlay("sound_mayi_boom");

                    isUseSkill = true;
                }
            }
        }
    }

}
