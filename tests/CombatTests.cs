using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Combat (jobs 9, 12, 13), in runs started from the menu. The second road (z 10..110) holds, every 10 m, ants at
// x -4 and 4 (z 13, 23 ...) and a shooter at x 0 (z 16, 26 ...) that runs 2 m aside once the team is near.
public class CombatTests : GameTest
{
    // From the menu into the Running scene with the team's three heroes at the given level.
    void StartRun(int level = 1)
    {
        Start.Scenes.PassTutorial = true;
        foreach (int id in new[] { 20001, 20002, 20003 }) PlayerPrefs.SetInt(id + "level", level);
        BootToMenu();
        Assert.True(Until(() => GameAttribute.gameAttribute.packageIndex == 0));
        Click(Pad_GameStart.Instance.MapleStory.gameObject);
        Click(Pad<Pad_Prewarprops>().transform.Find("StartButton").gameObject);
        Assert.True(Until(() => SceneManager.GetActiveScene().name == "Running" && PlayerManager.instance != null, 20));
    }

    static PlayerManager Team => PlayerManager.instance;
    static CharacterInfos[] Heroes => Team.teamInfo.teamCharacterInfo;
    static RoadScript Second => InfiniteObjectGenerator.instance.firstRoad.nextRoads.Single();
    static Enemy EnemyAt(int id, float x, float z) => GlobalData.s_enemyDictionary.Values.SelectMany(p => p)
        .Single(e => e.gameObject.activeSelf && e.m_attribute.enemy_id == id && e.transform.position.x == x && e.transform.position.z == z);
    static string[] FloatTexts => PlayCanvas.instance.GetComponentsInChildren<Text>().Where(t => t.name == "FloatText").Select(t => t.text).ToArray();
    static int[] Hps => Heroes.Select(h => h.GetHp()).ToArray();

    [Fact]
    public void HeroesShootTheEnemiesAheadWhichScoreAndDropWhenKilled()
    {
        StartRun();
        Random.InitState(1);
        Enemy shooter = EnemyAt(40003, 0, 16);
        int max = shooter.m_attribute.GetMaxHp();

        // A hero's bullet (its bullet row's straight shot) hurts it: the hp bar shows, the damage floats up.
        Assert.True(Until(() => shooter.m_attribute.GetHp() < max, 3));
        Assert.All(Team.teamInfo.animatorControllers, a => Assert.Equal(a.infors.hero_id + 1000, a.heroBullet.m_characterInfo.bullet_id));
        int damage = max - shooter.m_attribute.GetHp();
        Assert.Contains(damage, Heroes.Select(h => h.GatActualAttack()));
        Assert.Equal(GameRoleState.STATE_HIT, shooter.m_attribute.GetGameState());
        Assert.True(shooter.m_hpBar.gameObject.activeSelf);
        Assert.Equal((float)shooter.m_attribute.GetHp() / max, shooter.m_hpBar.fillAmount);
        Assert.Contains(damage.ToString(), FloatTexts);

        // Killed, it counts for the score and the threat and drops coins where it fell; a second on it is gone.
        Assert.True(Until(() => shooter.m_attribute.isDead, 2));
        Assert.Equal(GameRoleState.STATE_DEAD, shooter.m_attribute.GetGameState());
        Assert.Equal(15, GlobalData.Score);
        Assert.Equal(1, GlobalData.s_threat_value);
        Assert.Contains(Second.itemParent.GetComponentsInChildren<ItemScript>(), i => i.itemdt.itemID == 10001 && i.transform.position.z == 16);
        Assert.True(Until(() => !shooter.gameObject.activeSelf, 1.1f));

        // The next one reaches the team: it hurts the hero it runs into by its attack and is thrown out, dead.
        Enemy next = EnemyAt(40003, 0, 26);
        int[] hp = Hps;
        Assert.True(Until(() => next.m_attribute.isDead, 3));
        Assert.Equal(GameRoleState.STATE_DEADFLY, next.m_attribute.GetGameState());
        Assert.Contains(next.m_attribute.GatActualAttack(), hp.Zip(Hps, (a, b) => a - b));
        Assert.Equal(30, GlobalData.Score);
        Run(1);
        Assert.False(next.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void EnemyShotsHurtTheHeroTheyReachAndAHeroAtZeroHpDies()
    {
        StartRun();
        // The team stands (as a dizzy one does); a thrower comes in on its left, out of the heroes' line of fire.
        GameAttribute.gameAttribute.currentSpeed = 0;
        RoadScript road = InfiniteObjectGenerator.instance.currentRoad;
        Vector3 at = road.itemParent.InverseTransformPoint(Team.transform.position + new Vector3(-4, 0, 20));
        EnemyManager.Instance.AddEnemy(40002, 0, at, road.itemParent.gameObject, road.inDirection.normalized, true);
        Enemy thrower = road.itemParent.GetComponentsInChildren<Enemy>().Single(e => e.m_attribute.enemy_id == 40002);

        // Its row's shot is a pair of arcs thrown at the leader: each one that lands takes its attack off the leader.
        BulletBase shot = null;
        Assert.True(Until(() => (shot = GlobalData.s_bulletArray.FirstOrDefault(b => b.m_belongTag == GlobalData.EnemyTagName)) != null, 4));
        Assert.IsType<BezierBullet>(shot);
        int before = Heroes[0].GetHp();
        Assert.True(Until(() => Heroes[0].GetHp() < before, 2));
        Assert.Equal(0, (before - Heroes[0].GetHp()) % shot.GetMaxAttack());
        Assert.Contains(shot.GetMaxAttack().ToString(), FloatTexts);
        Assert.Equal(thrower.m_attribute.GetMaxHp(), thrower.m_attribute.GetHp());

        // The leader, down to one shot's worth, dies of the next: the death camera holds the game, then its model is
        // put away while the others fight on.
        Heroes[0].Injured(Heroes[0].GetHp() - shot.GetMaxAttack(), 0);
        Assert.True(Until(() => Heroes[0].isDead, 4));
        Assert.Equal((int)UnityAnim.DEATH_Ex1, Team.teamInfo.animatorControllers[0].animator.GetInteger("State"));
        Assert.True(Team.isReleaseSkill);
        Assert.True(Until(() => !Team.teamInfo.teamRole[0].activeSelf, 2));
        Assert.False(Team.isReleaseSkill);
        Assert.False(Team.isStopMove);
        Assert.False(Heroes[1].isDead || Heroes[2].isDead);
        NoExceptions();
    }

    [Fact]
    public void AnAntLowOnHpRushesTheTeamAndBlowsUp()
    {
        StartRun();
        Random.InitState(1);
        Enemy ant = EnemyAt(40001, 4, 13);
        // The team takes the ants' lane: hit to under 30 % of its hp, the ant turns on the team and blows up on it.
        ExecuteEvents.Drag(GameObject.Find("TouchController"), new Vector2(540, 900), new Vector2(540 + 3 * 1080 / 40f, 900), 4);
        int[] hp = Hps;
        Assert.True(Until(() => ant.m_attribute.isDead, 3));
        Assert.True(ant.transform.position.z < 13);
        Assert.Equal(GameRoleState.STATE_DEAD, ant.m_attribute.GetGameState());
        Assert.All(hp.Zip(Hps, (a, b) => a - b), d => Assert.True(d >= ant.m_attribute.GatActualAttack()));
        Assert.Equal(10, GlobalData.Score);
        NoExceptions();
    }

    [Fact]
    public void AHeroSkillFiresWhenReadyAndThenCoolsDown()
    {
        StartRun(99);
        Button Head(int n) => Pad_GamePlay.Instance.transform.Find("PlayerHeadList/Head" + n).GetComponent<Button>();
        float start = Time.time;
        // Cooling down, a head does nothing.
        Click(Head(1).gameObject);
        Assert.False(Team.anySkill);
        Assert.True(Until(() => Head(1).interactable, 21));
        Assert.InRange(Time.time - start, 19.5f, 20.5f);

        // Ready, the leader's skill plays with its camera (the run holds), then gives the team its buff (+50 % attack,
        // 8 s); its head cools down from the start again.
        int attack = Heroes[1].GatActualAttack();
        Click(Head(1).gameObject);
        Assert.Equal((int)UnityAnim.SKILL_11, Team.teamInfo.animatorControllers[0].animator.GetInteger("State"));
        Assert.True(Team.isReleaseSkill);
        Assert.False(Head(1).interactable);
        Assert.True(Until(() => BuffManager.player_buff.ContainsKey(18001), 3));
        Assert.False(Team.isReleaseSkill);
        Assert.Equal(attack * 3 / 2, Heroes[1].GatActualAttack());

        // The second hero's skill (ready at 25 s) wipes out the enemies in sight at ten times its attack.
        Assert.True(Until(() => Head(2).interactable, 6));
        Enemy[] inSight = GlobalData.s_enemyDictionary.Values.SelectMany(p => p)
            .Where(e => e.gameObject.activeSelf && e.m_animator.gameObject.activeSelf && !e.m_attribute.isDead).ToArray();
        Assert.NotEmpty(inSight);
        Click(Head(2).gameObject);
        Assert.True(Until(() => inSight.All(e => e.m_attribute.isDead), 3));
        Assert.Empty(GlobalData.s_bulletArray.Where(b => b.m_belongTag == GlobalData.EnemyTagName && !b.m_isRemove));
        float again = Time.time;
        Assert.True(Until(() => Head(1).interactable, 21));
        Assert.InRange(Time.time - again, 12, 19);
        NoExceptions();
    }

    // A run of level-99 heroes in which the threat fills on the second road: entering the third, the team meets the
    // boss the seed picks.
    BossBase MeetBoss(int seed)
    {
        StartRun(99);
        Assert.True(Until(() => Team.transform.position.z > 40, 10));
        GlobalData.s_threat_value = GlobalData.s_threat_max_value - 1;
        Assert.True(Until(GlobalData.BossIsAppear, 3));
        Assert.True(Pad_BossUI.Instance.m_warningObj.activeSelf);
        RoadScript third = Second.nextRoads.Single();
        Assert.True(Until(() => InfiniteObjectGenerator.instance.currentRoad == third, 10));
        Random.InitState(seed);
        Assert.True(Until(() => BossManager.s_bossModel_A != null, 2));
        return BossManager.s_bossModel_A.GetComponent<BossBase>();
    }
}
