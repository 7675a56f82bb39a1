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
    static RoadScript Second => InfiniteObjectGenerator.instance.firstRoad.nextRoads.Single();
    // The enemy of that kind set at z in the lane of x (its own run aside included).
    static Enemy EnemyAt(int id, float x, float z) => Enemies.Single(e => e.m_attribute.enemy_id == id
        && Mathf.Abs(e.transform.position.z - z) < 0.1f && Mathf.Abs(e.transform.position.x - x) <= 2);
    static Enemy[] Enemies => GlobalData.s_enemyDictionary.Values.SelectMany(p => p).Where(e => e.gameObject.activeSelf).ToArray();
    static string[] FloatTexts => PlayCanvas.instance.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    static int[] Hps => Heroes.Select(h => h.GetHp()).ToArray();

    [Fact]
    public void HeroesShootTheEnemiesAheadWhichScoreAndDropWhenKilled()
    {
        StartRun();
        Random.InitState(1);
        Enemy shooter = EnemyAt(40003, 0, 16);
        int max = shooter.m_attribute.GetMaxHp();

        // A hero's bullet (its bullet row's shot) hurts it: the hp bar shows, the damage floats up.
        Assert.True(Until(() => shooter.m_attribute.GetHp() < max, 3));
        Assert.All(Team.teamInfo.animatorControllers, a => Assert.Equal(a.infors.hero_id + 1000, a.heroBullet.m_characterInfo.bullet_id));
        int damage = max - shooter.m_attribute.GetHp();
        Assert.Contains(damage, Heroes.Select(h => h.GatActualAttack()));
        Assert.Equal(GameRoleState.STATE_HIT, shooter.m_attribute.GetGameState());
        Assert.True(shooter.m_hpBar.gameObject.activeSelf);
        Assert.Equal((float)shooter.m_attribute.GetHp() / max, shooter.m_hpBar.fillAmount);
        Assert.Contains(damage.ToString(), FloatTexts);

        // Killed, it counts for the score and the threat and drops coins where it fell.
        Assert.True(Until(() => shooter.m_attribute.isDead, 2));
        Assert.Equal(GameRoleState.STATE_DEAD, shooter.m_attribute.GetGameState());
        Assert.Equal(15, GlobalData.Score);
        Assert.True(GlobalData.LastScore > 0);
        Assert.True(Until(() => Hud("IconList/Icon2/Value") == GlobalData.LastScore.ToString("#,0"), 1));
        Assert.Equal(1, GlobalData.s_threat_value);
        Assert.Contains(Second.itemParent.GetComponentsInChildren<ItemScript>(), i => i.itemdt.itemID == 10001 && i.transform.position.z == 16);

        // The next one reaches the team: it hurts the hero it runs into by its attack and is thrown out, dead.
        Enemy next = EnemyAt(40003, 0, 26);
        int[] hp = Hps;
        Assert.True(Until(() => next.m_attribute.isDead, 3));
        Assert.Equal(GameRoleState.STATE_DEADFLY, next.m_attribute.GetGameState());
        Assert.Contains(next.m_attribute.GatActualAttack(), hp.Zip(Hps, (a, b) => a - b));
        Assert.Equal(30, GlobalData.Score);
        // The first is gone a second after its death, the thrown one once it has turned twice.
        Assert.True(Until(() => !shooter.gameObject.activeSelf, 1));
        Assert.True(Until(() => !next.gameObject.activeSelf, 1));

        // A spread row fires as many bullets as it gives: five.
        DataBase.Instance.GetBulletDataByIndex(21101).wave_bullet_num = 5;
        HeroBullet gun = Team.teamInfo.animatorControllers[0].heroBullet;
        gun.InitBulletData(21101);
        int count = GlobalData.s_bulletArray.Count;
        gun.Updata();
        Assert.Equal(count + 5, GlobalData.s_bulletArray.Count);
        NoExceptions();
    }

    [Fact]
    public void EnemyShotsHurtTheHeroTheyReachAndAHeroAtZeroHpDies()
    {
        StartRun();
        // A thrower comes in 20 m ahead on the running team's left, in its range and out of the heroes' line of fire.
        RoadScript road = InfiniteObjectGenerator.instance.currentRoad;
        Vector3 at = road.itemParent.InverseTransformPoint(Team.transform.position + new Vector3(-4, 0, 20));
        EnemyManager.Instance.AddEnemy(40002, 0, at, road.itemParent.gameObject, road.inDirection.normalized, true);
        Enemy thrower = road.itemParent.GetComponentsInChildren<Enemy>().Single(e => e.m_attribute.enemy_id == 40002);

        // Its row's shot is a pair of arcs thrown at the leader: each one that lands takes its attack off the leader.
        BulletBase shot = null;
        Assert.True(Until(() => (shot = GlobalData.s_bulletArray.OfType<BezierBullet>().FirstOrDefault()) != null, 4));
        Assert.Equal(GlobalData.EnemyTagName, shot.m_belongTag);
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
        ExecuteEvents.Drag(GameObject.Find("TouchController"), new Vector2(540, 900), new Vector2(540 + 4 * 1080 / 40f, 900), 4);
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
        GameAttribute.gameAttribute.currentSpeed = 0;   // the team stands, clear of the road's obstacles
        Button Head(int n) => Pad_GamePlay.Instance.transform.Find("PlayerHeadList/Head" + n).GetComponent<Button>();
        float start = Time.time;
        // Cooling down, a head does nothing.
        Click(Head(1).gameObject);
        Assert.False(Team.anySkill);
        Assert.True(Until(() => Head(1).interactable, 21));
        Assert.InRange(Time.time - start, 19.5f, 20.5f);

        // Ready, the leader's skill plays with its camera (the run holds), then gives the team its buff (+50 % attack,
        // 8 s); its head cools down from the click.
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
        Enemy[] inSight = Enemies.Where(e => e.m_animator.gameObject.activeSelf && !e.m_attribute.isDead).ToArray();
        Assert.NotEmpty(inSight);
        Click(Head(2).gameObject);
        Assert.True(Until(() => inSight.All(e => e.m_attribute.isDead), 3));
        Assert.DoesNotContain(GlobalData.s_bulletArray, b => b.m_belongTag == GlobalData.EnemyTagName && !b.m_isRemove);
        Assert.False(Head(1).interactable);
        Assert.InRange(Pad_GamePlay.Instance.playerHeadList[0].skill_time, 5, 8);
        NoExceptions();
    }

    [Fact]
    public void AtFullThreatABossComesFightsAndItsDeathCounts()
    {
        BossBase boss = MeetBoss(5, 10);
        Assert.Equal(39001, boss.m_boss_id);
        // It rises mid-road 35 m ahead; the team stops, its entry camera holds the game, the boss bar shows its head.
        Assert.Equal(new Vector3(0, 160), new Vector3(boss.transform.position.x, boss.transform.position.z));
        Assert.True(Team.isReleaseSkill);
        Assert.True(Pad_BossUI.Instance.m_blood_one.activeSelf);
        Assert.False(Pad_BossUI.Instance.m_findBossUI.activeSelf);
        float z = Team.transform.position.z;
        Assert.True(Until(() => !Team.isReleaseSkill, 3));
        Assert.True(Until(() => boss.m_gameState.GetGameState() == GameRoleState.STATE_IDLE, 1));
        Assert.True(boss.m_colloder.enabled);

        // Its state machine: 2 s idle (its first AI's interval), a move aside, one of that AI's skills, idle again.
        // Its shots hurt the heroes; theirs hurt it, and its bar follows.
        int[] hp = Hps;
        for (int round = 0; round < 2; round++)
        {
            float idle = Time.time;
            Assert.True(Until(() => boss.m_gameState.GetGameState() != GameRoleState.STATE_IDLE, 3));
            Assert.InRange(Time.time - idle, 1.9f, 2.1f);
            Assert.Contains(boss.m_gameState.GetGameState(), new[] { GameRoleState.STATE_TURNLEFT, GameRoleState.STATE_TURNRIGHT });
            Assert.True(Until(() => boss.AI_Skill_State_Array.Contains(boss.m_gameState.GetGameState()), 2));
            Assert.True(Until(() => boss.m_gameState.GetGameState() == GameRoleState.STATE_IDLE, 2));
        }
        Assert.True(Hps.Sum() < hp.Sum());
        Assert.Equal(z, Team.transform.position.z);
        Assert.True(Until(() => Pad_BossUI.Instance.m_bossBlood[0].hp.fillAmount == (float)boss.m_boss_hp / boss.m_boss_max_hp, 1));
        Assert.InRange(boss.m_boss_hp, 1, boss.m_boss_max_hp * 2 / 3);

        // Killed, its death camera holds the game; then the kill counts, the threat track is back and portals lie where
        // it fell. 3 s on it is gone and the team runs on.
        Assert.True(Until(() => boss.m_isDead, 10));
        Assert.Equal(GameRoleState.STATE_DEAD, boss.m_gameState.GetGameState());
        Assert.True(Team.isReleaseSkill);
        Assert.True(Until(() => GlobalData.KillBossNumb == 1, 2));
        Assert.True(Pad_BossUI.Instance.m_findBossUI.activeSelf);
        Assert.False(Pad_BossUI.Instance.m_blood_one.activeSelf);
        Assert.Equal(2, InfiniteObjectGenerator.instance.currentRoad.itemParent.GetComponentsInChildren<ItemScript>()
            .Count(i => i.itemdt.itemType == 7 && i.transform.position.z == 160));
        Assert.True(Until(() => BossManager.s_bossModel_A == null, 4));
        Assert.False(boss);
        Assert.Equal(0, GlobalData.s_threat_value);
        Assert.True(Until(() => Team.transform.position.z > z + 2, 1));
        NoExceptions();
    }

    [Fact]
    public void TheTwinSoulsReviveAsTheirTableSaysAndCountWhenBothFall()
    {
        BossBase a = MeetBoss(31, 99);
        Assert.Equal(39003, a.m_boss_id);
        // The first soul falls: its score comes and its drop (here diamonds) lies across the road where it fell. It
        // calls the second, 10 m behind it, with its own bar.
        Assert.True(Until(() => a.m_isDead, 8));
        Assert.Equal(150 + 400, GlobalData.Score);
        Assert.Equal(5, InfiniteObjectGenerator.instance.currentRoad.itemParent.GetComponentsInChildren<ItemScript>()
            .Count(i => i.itemdt.itemID == 10002 && i.transform.position.z == 160));
        Assert.True(Until(() => BossManager.s_bossModel_B != null, 3));
        BossBase b = BossManager.s_bossModel_B.GetComponent<BossBase>();
        Assert.Equal(39004, b.m_boss_id);
        Assert.Equal(170, b.transform.position.z);
        Assert.True(Pad_BossUI.Instance.m_blood_two.activeSelf);

        // Once the second has entered, the first revives with half its hp (the table's 5000 ten-thousandths).
        Assert.True(Until(() => !a.m_isDead, 3));
        Assert.Equal(a.m_boss_max_hp / 2, a.m_boss_hp);
        Assert.True(Until(() => Pad_BossUI.Instance.m_bossBlood[0].hp.fillAmount == 0.5f, 1));

        // Both fallen, the kill counts and the bars go; 3 s on both are gone.
        Assert.True(Until(() => a.m_isDead && b.m_isDead, 15));
        Assert.True(Until(() => GlobalData.KillBossNumb == 1, 3));
        Assert.False(Pad_BossUI.Instance.m_blood_two.activeSelf);
        Assert.True(Until(() => !a && !b, 4));
        Assert.Null(BossManager.s_bossModel_A);
        NoExceptions();
    }

    [Fact]
    public void TheFlyingBossIsOutOfReachUntilItsMeteorsBringItDown()
    {
        BossBase boss = MeetBoss(32, 99);
        Assert.Equal(39002, boss.m_boss_id);
        // In the sky the heroes' shots pass under it while its meteors hit the heroes where they stand (35 attack x
        // the skill's 1.2); after the fourth it comes down within reach.
        int[] hp = Hps;
        Assert.True(Until(() => boss.transform.localPosition.y == -9, 20));
        Assert.Equal(boss.m_boss_max_hp, boss.m_boss_hp);
        Assert.All(hp.Zip(Hps, (x, y) => x - y), d => Assert.True(d > 0 && d % 42 == 0));
        Assert.True(Until(() => boss.m_boss_hp < boss.m_boss_max_hp, 2));
        NoExceptions();
    }

    // The threat fills on the second road; entering the third, the team meets the boss the seed picks.
    BossBase MeetBoss(int seed, int level)
    {
        StartRun(level);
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
