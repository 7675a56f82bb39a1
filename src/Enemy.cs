/*
 * An enemy on the road (the component on each MonsterPrefabs model, pooled by model name in
 * GlobalData.s_enemyDictionary). InitEnemyId loads its EnemyData row into m_attribute. Its model
 * (the child holding m_animator) and its collider stay off until the team is within entry_range
 * metres (a boss's special call-in enters at once). Within warning_range it runs run_point metres
 * sideways, at speed, for at most speed_time ms. Within attack_range an enemy of attack type 2
 * attacks at once, then attack_space ms after each attack ends, firing its EnemyBullet pattern
 * attack_delay ms into it.
 * Its skill (skill_id) takes over once SkillManager's condition holds. Death 7 lasts a second;
 * death 8 throws the body out spinning two turns; then, or once the team is 10 m past it, the
 * enemy is hidden and goes back to the preload node for reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    [HideInInspector]
    public EnemyInfos m_attribute = new EnemyInfos();
    [HideInInspector]
    public Animator m_animator;
    // Hp bar fill, shown from the first hit, hp_offset metres up.
    public Image m_hpBar;
    // Degrees turned so far in the fly-out death.
    [HideInInspector]
    public float ratationDead;

    bool m_isSpecialEnemy;
    Collider m_collider;
    Renderer[] m_renderers;
    Color[] m_colors;
    EnemyBullet m_bullet;
    SkillManager m_skill = new SkillManager();
    bool m_isEntry;
    bool m_isWarning;
    bool m_isAttacking;
    bool m_hasAttacked;
    bool m_isDrop;
    float m_runX;
    float m_hitTime;
    float m_colorTime;
    float m_deadTime;
    Vector3 m_flyDir;

    void Awake()
    {
        m_animator = GetComponentInChildren<Animator>(true);
        m_collider = GetComponent<Collider>();
        m_renderers = GetComponentsInChildren<Renderer>(true);
        m_colors = new Color[m_renderers.Length];
        for (int i = 0; i < m_renderers.Length; i++)
        {
            m_colors[i] = m_renderers[i].material.color;
        }
    }

    public void SetFatherParent(Transform father)
    {
        transform.SetParent(father);
    }

    public void SetPostion(Vector3 pos)
    {
        transform.localPosition = pos;
    }

    // dir is the road's way back toward the team, so the enemy faces (and fires at) the team.
    public void InitRotation(Vector3 dir)
    {
        transform.rotation = Quaternion.LookRotation(dir);
    }

    public void InitEnemyId(int enemy_id, bool isSpecialEnemy)
    {
        m_isSpecialEnemy = isSpecialEnemy;
        m_attribute = new EnemyInfos();
        m_attribute.InitAttribute(enemy_id);
        m_bullet = new EnemyBullet(transform, m_attribute);
        m_skill = new SkillManager();
        m_skill.InitSkillData(m_attribute.skill_id);
        m_isEntry = m_isWarning = m_isAttacking = m_hasAttacked = m_isDrop = false;
        m_hitTime = 0;
        m_animator.gameObject.SetActive(false);
        m_collider.enabled = false;
        m_hpBar.gameObject.SetActive(false);
        m_hpBar.transform.localPosition = Vector3.up * m_attribute.GetEnemyAttribute().hp_offset;
    }

    // A hidden enemy goes back under GameManager's preload node, so no road takes it along.
    public void SetEnemyShow(bool isShow)
    {
        if (!isShow)
        {
            m_skill.DestroyPartical();
            transform.SetParent(GameManager.Instance.preload.transform);
        }
        gameObject.SetActive(isShow);
    }

    // A dead enemy keeps its death state.
    public void SetEnemyState(int state)
    {
        int current = m_attribute.GetGameState();
        if (current == GameRoleState.STATE_DEAD || current == GameRoleState.STATE_DEADFLY)
        {
            return;
        }
        m_attribute.SetState(state);
        if (m_animator.gameObject.activeSelf)
        {
            m_animator.SetInteger(GameRoleState.EnemyStateName, state);
        }
        if (state == GameRoleState.STATE_DEAD || state == GameRoleState.STATE_DEADFLY)
        {
            m_collider.enabled = false;
            m_hpBar.gameObject.SetActive(false);
            m_skill.DestroyPartical();
            m_deadTime = 0;
        }
    }

    // Sets, once per death, where the fly-out throws the body: away from the team, up and to a random side.
    public void SetFlyDir()
    {
        float side = Random.value < 0.5f ? -1f : 1f;
        m_flyDir = (-transform.forward + transform.right * side + Vector3.up).normalized;
    }

    // Score and drops, once per life.
    public void DropItem()
    {
        if (m_isDrop)
        {
            return;
        }
        m_isDrop = true;
        GlobalData.Score += m_attribute.GetEnemyScore();
        GameMountPoint.Instance.GetShowScore();
        DropManager.Instance.AddDrop(m_attribute.GetDropID(), transform);
    }

    public void SetHp()
    {
        m_hpBar.gameObject.SetActive(true);
        m_hpBar.fillAmount = (float)m_attribute.GetHp() / m_attribute.GetMaxHp();
    }

    // The hit state lasts 0.3 s, then the enemy goes back to attacking or running.
    public void EntryHitState()
    {
        SetEnemyState(GameRoleState.STATE_HIT);
        m_hitTime = 0.3f;
    }

    // Flashes the model red for 0.1 s.
    public void ChanageColor()
    {
        foreach (Renderer r in m_renderers)
        {
            r.material.color = Color.red;
        }
        m_colorTime = 0.1f;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (m_colorTime > 0 && (m_colorTime -= dt) <= 0)
        {
            for (int i = 0; i < m_renderers.Length; i++)
            {
                m_renderers[i].material.color = m_colors[i];
            }
        }

        PlayerManager player = PlayerManager.instance;
        if (!player || player.isStopMove || player.isReleaseSkill || PlayerSkill.isUseShiKeLangSkill)
        {
            return;
        }

        int state = m_attribute.GetGameState();
        if (state == GameRoleState.STATE_DEAD)
        {
            m_deadTime += dt;
            if (m_deadTime >= 1f)
            {
                SetEnemyShow(false);
            }
            return;
        }
        if (state == GameRoleState.STATE_DEADFLY)
        {
            transform.position += m_flyDir * (20f * dt);
            transform.Rotate(0f, 720f * dt, 0f);
            ratationDead += 720f * dt;
            if (ratationDead >= 720f)
            {
                SetEnemyShow(false);
            }
            return;
        }
        // Killed while the full-screen skill ran: no drop, it just flies out now.
        if (m_attribute.isDead)
        {
            SetFlyDir();
            ratationDead = 0;
            SetEnemyState(GameRoleState.STATE_DEADFLY);
            return;
        }

        float ahead = Vector3.Dot(transform.position - player.transform.position, player.moveDirection.normalized);
        if (ahead < -10f)
        {
            SetEnemyShow(false);
            return;
        }

        if (m_skill.GetFrontCondition(this))
        {
            m_skill.Update(dt, transform, this);
            if (m_skill.m_skillType == 1)
            {
                return;
            }
        }

        if (!m_isEntry)
        {
            if (ahead > m_attribute.entry_range && !m_isSpecialEnemy)
            {
                return;
            }
            m_isEntry = true;
            m_animator.gameObject.SetActive(true);
            m_collider.enabled = true;
            SetEnemyState(GameRoleState.STATE_ENTRY);
        }

        if (m_hitTime > 0 && (m_hitTime -= dt) <= 0)
        {
            SetEnemyState(m_isAttacking ? GameRoleState.STATE_ATTACK : GameRoleState.STATE_RUN);
        }

        if (!m_isWarning && ahead <= m_attribute.warning_range)
        {
            m_isWarning = true;
            m_attribute.m_runTime = 0;
            m_runX = Mathf.Clamp(transform.localPosition.x + m_attribute.run_point, -5f, 5f);
            SetEnemyState(GameRoleState.STATE_RUN);
        }
        if (m_isWarning && m_attribute.m_runTime < m_attribute.speed_time * 0.001f)
        {
            m_attribute.m_runTime += dt;
            Vector3 pos = transform.localPosition;
            pos.x = Mathf.MoveTowards(pos.x, m_runX, m_attribute.speed * dt);
            transform.localPosition = pos;
        }

        if (m_attribute.attack_type == 2 && ahead <= m_attribute.attack_range)
        {
            Attack(dt);
        }
    }

    void Attack(float dt)
    {
        if (!m_isAttacking)
        {
            if (m_hasAttacked && !m_attribute.IsAttackSpace(dt))
            {
                return;
            }
            m_isAttacking = m_hasAttacked = true;
            SetEnemyState(GameRoleState.STATE_ATTACK);
        }
        if (m_attribute.IsAttack(dt))
        {
            m_bullet.Updata(AttackEnd);
        }
    }

    void AttackEnd()
    {
        m_isAttacking = false;
        m_attribute.ResetAttackSpace();
        m_bullet.ResetBulletData();
        SetEnemyState(GameRoleState.STATE_RUN);
    }
}
