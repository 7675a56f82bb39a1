using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 全局数据: tags, pool names and paths, the play mode, the current run's totals, and the bullets
/// and pooled enemies in play. InitAllData fills the saved records and dress data at boot.
/// </summary>
public static class GlobalData
{
    public enum BulletCollideBullet { None }
    /// <summary> 子弹类型 (BulletData.bullet_type) </summary>
    public enum BulletType { }
    /// <summary> 子弹属性 (BulletData.bullet_Attribute) </summary>
    public enum BulletAttribute { Normal = 1, Penetrate = 2, Berserk = 3 }
    /// <summary> 子弹轨迹 (BulletData.launch_type) </summary>
    public enum BulletBallistic { Buttet_Angle = 1, Buttet_Sin = 2, Buttet_ASin = 3, Buttet_Bezier = 4, Buttet_JinZhan = 5 }

    public enum HeroType { HERO_XIAOHONG = 20001, HERO_XIAOHUANG = 20002, HERO_WONIU = 20003, HERO_JIAKECHONG = 20004, HERO_SHIKELANG = 20005 }

    /// <summary> Boss states, on the numbers of GameRoleState (BossBase.ChangeId_To_RoleState gives skills 1/15/16/11/98) </summary>
    public enum BossState
    {
        BOSS_ATTACK_ATTACK = GameRoleState.STATE_ATTACK,
        BOSS_ATTACK_HIT = GameRoleState.STATE_HIT,
        BOSS_ATTACK_CHUCHANG_STATE = GameRoleState.STATE_ENTRY,
        BOSS_ATTACK_DEAD = GameRoleState.STATE_DEAD,
        BOSS_ATTACK_SKILL = GameRoleState.STATE_SKILL,
        BOSS_ATTACK_MOVE_LEFT = GameRoleState.STATE_TURNLEFT,
        BOSS_ATTACK_MOVE_RIGHT = GameRoleState.STATE_TURNRIGHT,
        BOSS_ATTACK_SANLIANJI = GameRoleState.STATE_ATTACK_THREE_COMBO,
        BOSS_ATTACK_LUOHUOQIU = GameRoleState.STATE_SKILL_LUOHUOQIU,
        BOSS_ATTACK_AISSIST = GameRoleState.STATE_HELP,
        BOSS_ATTACK_IDEL = GameRoleState.STATE_IDLE,
    }

    public const string PlayerTagName = "Player";
    public const string EnemyTagName = "Enemy";
    public const string BossTagName = "Boss";
    public const string BulletPoolName = "Bullet";
    public const string EffectPoolName = "Effect";
    /// <summary> Resources folder of the enemy and boss prefabs </summary>
    public static string s_monsterPath = "MonsterPrefabs/";

    // 战斗头像的图片
    public static string s_normal_background = "img_head_bg";
    public static string s_normal_hp = "img_hp_normal";
    public static string s_die_background = "img_head_bg_die";
    public static string s_die_head_icon = "img_head_die";
    public static string s_die_hp = "img_hp_die";

    public static float s_angle_zero_point_x = 0;
    public static float s_angle_zero_point_y = 0;

    public const int Mode_Normal = 1;   // 跑图模式
    public const int Mode_Training = 2; // 训练模式
    public static int s_playMode = Mode_Normal;

    /// <summary> 每局可复活次数 </summary>
    public const int ResetCount = 3;

    #region 本局战斗数据
    public static int Score;
    public static int LastScore;
    public static int Coin;
    public static int Diamond;
    public static int FoodProp;
    public static float Distance;
    public static float PlayTime;
    public static int KillBossNumb;
    public static float KillBossTime;
    /// <summary> 击杀怪物数, the boss comes when it reaches s_threat_max_value </summary>
    public static int s_threat_value;
    public static int s_threat_max_value;
    /// <summary> 本局已复活次数 </summary>
    public static int s_reset_count;
    /// <summary> 战前道具 item ids, -1 for none </summary>
    public static int[] WarPropID = { -1, -1, -1 };
    /// <summary> 本局获得的材料 id -> count </summary>
    public static Dictionary<int, int> MaterialProps = new Dictionary<int, int>();
    #endregion

    public static List<BulletBase> s_bulletArray = new List<BulletBase>();
    /// <summary> 敌人对象池, by model name </summary>
    public static Dictionary<string, List<Enemy>> s_enemyDictionary = new Dictionary<string, List<Enemy>>();

    public static List<AllAdventureRecordData> s_adventureScoreData = new List<AllAdventureRecordData>();
    public static List<AllAdventureRecordData> s_adventureDistanceData = new List<AllAdventureRecordData>();

    /// <summary> 装扮拥有情况 [hero index][dress slot], 1 owned </summary>
    public static int[][] s_DressUpData = new int[0][];

    public static void SetDressUpData(int heroIndex, int slot, int value)
    {
        s_DressUpData[heroIndex][slot] = value;
        SaveData.SetIntArray("DressUpData" + heroIndex, s_DressUpData[heroIndex]);
    }

    /// <summary> 战斗进度归零 before a run </summary>
    public static void ResetCombatProceeds()
    {
        Score = LastScore = Coin = Diamond = FoodProp = 0;
        Distance = PlayTime = KillBossTime = 0;
        KillBossNumb = 0;
        s_threat_value = 0;
        s_threat_max_value = DataBase.Instance.GetGameParams().ad_bossNeedMonsterNumb;
        s_reset_count = 0;
        for (int i = 0; i < WarPropID.Length; i++)
            WarPropID[i] = -1;
        MaterialProps.Clear();
        s_bulletArray.Clear();
        RemoveAllEnemy();
    }

    /// <summary> 威胁值满, the boss phase </summary>
    public static bool BossIsAppear()
    {
        return s_threat_value >= s_threat_max_value;
    }

    // The team in play: the run's team while a run is on, else the chosen heroes.
    static CharacterInfos[] Team()
    {
        if (PlayerManager.instance != null)
            return PlayerManager.instance.teamInfo.teamCharacterInfo;
        return GameAttribute.gameAttribute.currentUseCharacters;
    }

    public static CharacterInfos GetCharacterInfosById(int heroId)
    {
        int index = GetCharacterInfosIndexById(heroId);
        return index == -1 ? null : Team()[index];
    }

    /// <summary> Slot of the hero in the team, -1 when not in it </summary>
    public static int GetCharacterInfosIndexById(int heroId)
    {
        CharacterInfos[] team = Team();
        for (int i = 0; i < team.Length; i++)
        {
            if (team[i] != null && team[i].hero_id == heroId)
                return i;
        }
        return -1;
    }

    public static CharacterInfos GetAllCharacterInfosById(int heroId)
    {
        return GameAttribute.gameAttribute.GetCharacterByHeroID(heroId);
    }

    /// <summary> 上阵角色在 allCharacters 中的索引, -1 empty slot </summary>
    public static int[] GetBattlePlayerIndexData()
    {
        if (SaveData.HasKey("BattlePlayer"))
            return SaveData.GetIntArray("BattlePlayer");
        return new int[] { 0, 1, 2 };
    }

    public static void SaveBattlePlayerIndexData(string key, int[] indexs)
    {
        SaveData.SetIntArray(key, indexs);
    }

    public static void RemoveAllBullet()
    {
        foreach (BulletBase bullet in s_bulletArray)
        {
            if (bullet != null)
                bullet.RemoveBullet();
        }
        s_bulletArray.Clear();
    }

    /// <summary> 敌人归巢: every enemy in play goes back to its pool </summary>
    public static void EnemyHoming()
    {
        foreach (List<Enemy> pool in s_enemyDictionary.Values)
        {
            foreach (Enemy enemy in pool)
            {
                if (enemy != null && enemy.gameObject.activeSelf)
                    enemy.SetEnemyShow(false);
            }
        }
    }

    /// <summary> Kills the living enemies in play with the given death state (8 throws them out) </summary>
    public static void RemoveSurvivalEnemy(int deadState)
    {
        foreach (List<Enemy> pool in s_enemyDictionary.Values)
        {
            foreach (Enemy enemy in pool)
            {
                if (enemy == null || !enemy.gameObject.activeSelf || enemy.m_attribute.isDead)
                    continue;
                enemy.m_attribute.isDead = true;
                enemy.SetFlyDir();
                enemy.ratationDead = 0;
                enemy.SetEnemyState(deadState);
            }
        }
    }

    /// <summary> Destroys every pooled enemy and empties the pools </summary>
    public static void RemoveAllEnemy()
    {
        foreach (List<Enemy> pool in s_enemyDictionary.Values)
        {
            foreach (Enemy enemy in pool)
            {
                if (enemy != null)
                    Object.Destroy(enemy.gameObject);
            }
        }
        s_enemyDictionary.Clear();
    }

    /// <summary> The living heroes turn back to attacking (the boss comes) </summary>
    public static void ChangeRoleState()
    {
        PlayerManager.TeamInfo team = PlayerManager.instance.teamInfo;
        for (int i = 0; i < team.teamCharacterInfo.Length; i++)
        {
            CharacterInfos info = team.teamCharacterInfo[i];
            if (info != null && info.level > 0 && !info.isDead)
                team.animatorControllers[i].Attack();
        }
    }
}
