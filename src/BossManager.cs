/*
 * Keeps two static slots for the active boss objects and their ids, filled by creating the prefab
 * named in the boss data under a given parent. AddBossModel fills slot A and AddCloneBossModel
 * fills slot B. Both set up the BossBase if there is one, clear the current road's items and
 * obstacles, and remove surviving enemies in STATE_DEADFLY. The boss classes read slot A to shield
 * and revive the first boss.
 */
using UnityEngine;
public class BossManager  {

    public static GameObject s_bossModel_A = null;
    public static GameObject s_bossModel_B = null;


    public static int s_bossModel_A_ID;
    public static int s_bossModel_B_ID;

    public static bool isCreateBossTrans;

    /// <summary>
    /// Overwrites slot A without destroying any earlier object in it; the prefab is created at
    /// Vector3.zero under traget, and pos and dir take effect only through CreateBossAttribute.
    /// </summary>
    public static void AddBossModel(int boss_id, Vector3 pos, Vector3 dir, Transform traget, bool isClone = false)
    {
        if (Pad_BossUI.Instance)
            Pad_BossUI.Instance.HideWarning();
        var bossData = DataBase.Instance.GetBossDataByIndex(boss_id);
        var bossModel = bossData.boss_model;
        s_bossModel_A = LoadTools.CreatePrefab(GlobalData.s_monsterPath + bossModel, Vector3.zero, traget.gameObject);
        if (s_bossModel_A.GetComponent<BossBase>()) {
            BossBase baseBoss = s_bossModel_A.GetComponent<BossBase>();
            baseBoss.CreateBossAttribute(boss_id, pos, dir, isClone);
        }
        InfiniteObjectGenerator.instance.currentRoad.ClearCurItemList();
        InfiniteObjectGenerator.instance.currentRoad.ClearCurObstacleList();

        GlobalData.RemoveSurvivalEnemy(GameRoleState.STATE_DEADFLY);

        isCreateBossTrans = false;
        if (Pad_BossUI.Instance)
            Pad_BossUI.Instance.IsFindBoss();
        s_bossModel_A_ID = boss_id;
    }
    /// <summary>
    /// Same steps as AddBossModel, but the result goes into slot B and the warning is not hidden.
    /// </summary>
    public static void AddCloneBossModel(int boss_id, Vector3 pos, Vector3 dir, Transform traget, bool isClone = false) {
        var bossData = DataBase.Instance.GetBossDataByIndex(boss_id);
        var bossModel = bossData.boss_model;
        s_bossModel_B = LoadTools.CreatePrefab(GlobalData.s_monsterPath + bossModel, Vector3.zero, traget.gameObject);
        if (s_bossModel_B.GetComponent<BossBase>()) {
            BossBase baseBoss = s_bossModel_B.GetComponent<BossBase>();
            baseBoss.CreateBossAttribute(boss_id, pos, dir, isClone);
        }
        InfiniteObjectGenerator.instance.currentRoad.ClearCurItemList();
        InfiniteObjectGenerator.instance.currentRoad.ClearCurObstacleList();

        GlobalData.RemoveSurvivalEnemy(GameRoleState.STATE_DEADFLY);

        isCreateBossTrans = false;
        Pad_BossUI.Instance.IsFindBoss();
        s_bossModel_B_ID = boss_id;
    }
}
