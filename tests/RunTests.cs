using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The adventure run (jobs 8, 10, 11), played from the menu. The second road (z 10..110) holds the first
// difficulty's formation ten times over: coins at x 0, z 0..2; a rush (x 4, z 5) and invincibility (x 4, z 8);
// spread bullets (x -4, z 5) and food (x -4, z 8). The third (z 110..210) the second's: obstacles, bonuses at x 0.
public class RunTests : GameTest
{
    static GameObject Screen => GameObject.Find("TouchController");
    // A swipe across the screen that takes the leader to x (the others keep 1.5 m to each side).
    static void Lane(float x) =>
        ExecuteEvents.Drag(Screen, new Vector2(540, 900), new Vector2(540 + (x - Team.teamInfo.teamHorAxis[0].localPosition.x) * 1080 / 40f, 900), 4);
    bool RunTo(float z) => Until(() => Team.transform.position.z > z, 10);
    static BuffIcon Icon(int item) => Pad_GameBuff.Instance.m_buff_icon.SingleOrDefault(i => i.item_id == item);

    [Fact]
    public void TheTeamRunsOnTheGeneratedRoadJumpsSlidesAndTurns()
    {
        StartRun();
        InfiniteObjectGenerator generator = InfiniteObjectGenerator.instance;
        Random.InitState(5);
        generator.canGeneratCurve = true;   // the 40 s before a crossing may come, passed

        // Stepping on the first road made the two ahead, filled from the formation tables.
        RoadScript second = generator.firstRoad.nextRoads.Single();
        Assert.Equal(new Vector3(0, 0, 60), second.transform.position);
        Assert.Contains(second.itemParent.GetComponentsInChildren<ItemScript>(), i => i.itemdt.itemID == 10001 && i.transform.position == new Vector3(0, 1, 10));
        Assert.Contains(second.itemParent.GetComponentsInChildren<Enemy>(true), e => e.m_attribute.enemy_id == 40001);
        Assert.Contains(second.nextRoads.Single().itemParent.GetComponentsInChildren<ObstacleBase>(), ob => ob.data.id == 70001);

        Run(1);
        Assert.InRange(Team.transform.position.z, 10, 20);
        Assert.Same(second, generator.currentRoad);

        // A tap jumps; a swipe slides the team to x = 2, between the lanes.
        Click(Screen);
        Assert.True(Team.teamInfo.animatorControllers[0].jumping);
        Assert.True(Until(() => !Team.teamInfo.animatorControllers[0].jumping, 2));
        Lane(2);
        Run(0.5f);
        Assert.Equal(new[] { 2f, 0.5f, 3.5f }, Team.teamInfo.teamHorAxis.Select(t => Mathf.Round(t.localPosition.x * 10) / 10));

        // Taking the left lane before the crossing (an exit blocked by a barrier), the team turns left on its turn
        // line, onto the road the crossing made on that side.
        RoadScript crossing = generator.RoadsPool["sewer_02"].Single();
        Assert.Single(crossing.itemParent.GetComponentsInChildren<Obstacle_Barrier>());
        Assert.True(RunTo(crossing.transform.position.z - 25));
        Lane(-5);
        Assert.True(Until(() => Team.isTurn, 3));
        Assert.Same(crossing, generator.currentRoad);
        // Its middle lane would have gone straight on, to a road ahead.
        RoadScript ahead = crossing.nextRoads.Single(r => r.transform.position.x == crossing.transform.position.x && r.transform.position.z > crossing.transform.position.z);
        ItemScript[] items = ahead.curItemList.ToArray();
        Assert.NotEmpty(items);
        Assert.True(Until(() => !Team.isTurn, 5));
        Assert.Equal(Vector3.left, Team.moveDirection);
        Assert.True(Until(() => generator.currentRoad != crossing, 3));
        Assert.Same(crossing.nextRoads.Single(r => r.transform.position.x < 0), generator.currentRoad);

        // The HUD: the distance ruler's marks have moved on past 200 m, the coins taken are counted.
        Assert.InRange(GlobalData.Distance, 230, 260);
        Assert.Equal(new[] { "200", "300", "400", "500", "600" },
            Enumerable.Range(1, 5).Select(i => Hud("Distance/DistanveImg" + i + "/Text")).OrderBy(t => t));
        Assert.True(GlobalData.Coin > 0);
        Assert.True(Until(() => Hud("IconList/Icon0/Value") == GlobalData.Coin.ToString("#,0"), 1));

        // Two roads on, the road the team did not take is given back to the pool, its items too.
        Assert.True(Until(() => !ahead.isUse, 20));
        Assert.All(items, i => Assert.False(i.isUse));
        NoExceptions();
    }

    [Fact]
    public void PickedItemsApplyTheirBuffsWhichShowAndEndOnTime()
    {
        StartRun();
        Assert.True(RunTo(25.5f));
        Assert.True(GlobalData.Coin >= 30);
        Lane(4);
        Assert.True(RunTo(29));
        Lane(0);
        // The rush doubles the speed and, with invincibility, keeps every hero from harm: 5 s, on two icons.
        Assert.Equal(30, GameAttribute.gameAttribute.currentSpeed);
        Assert.All(Heroes, h => Assert.True(h.isInvincible && h.IsInvincibleState()));
        Assert.Equal("5", Icon(13003).m_time.text);
        Assert.NotNull(Icon(11001));
        float pickedAt = Time.time;

        Assert.True(RunTo(93.6f));
        Lane(-4);
        Assert.True(RunTo(99));
        Lane(0);
        // Spread bullets for every hero, and food.
        Assert.All(Team.teamInfo.animatorControllers, a => Assert.Equal(a.infors.hero_id + 1100, a.heroBullet.m_characterInfo.bullet_id));
        Assert.Equal(1, GlobalData.FoodProp);
        Assert.NotNull(Icon(12001));

        // The third road's middle lane: a diamond, attack +20 % and coins +50 %, each kept once however often taken.
        Assert.True(RunTo(140));
        Assert.True(GlobalData.Diamond > 0);
        Assert.Equal(2000, BuffManager.attack_addition);
        Assert.Equal("+20%", Icon(15001).m_per.text);
        Assert.Equal("+50%", Hud("IconList/Icon0/Per"));

        // 5 s on, the rush and the invincibility are over, their icons gone.
        Assert.True(Until(() => !BuffManager.player_buff.ContainsKey(13003), 3));
        Assert.InRange(Time.time - pickedAt, 4.5f, 5.5f);
        Assert.False(BuffManager.player_buff.ContainsKey(11001));
        Assert.Equal(15, GameAttribute.gameAttribute.currentSpeed);
        Assert.All(Heroes, h => Assert.False(h.IsInvincibleState()));
        Run(0.1f);
        Assert.Null(Icon(13003));
        Assert.NotNull(Icon(15001));
        NoExceptions();
    }

    [Fact]
    public void ObstaclesActNearTheTeamHurtItOrAreKnockedAside()
    {
        StartRun();
        RoadScript third = InfiniteObjectGenerator.instance.firstRoad.nextRoads[0].nextRoads[0];
        ObstacleBase[] obstacles = third.itemParent.GetComponentsInChildren<ObstacleBase>(true);
        Assert.Equal(new[] { "Obstacle_Barricade", "Obstacle_Can", "Obstacle_Cast", "Obstacle_DropRock", "Obstacle_Fire", "Obstacle_Mushroom" },
            obstacles.Select(ob => ob.GetType().Name).Distinct().OrderBy(n => n));
        Obstacle_Cast cast = obstacles.OfType<Obstacle_Cast>().Single(ob => ob.transform.position.z == 110);
        Obstacle_DropRock rock = obstacles.OfType<Obstacle_DropRock>().Single(ob => ob.transform.position.z == 110);
        Obstacle_Fire fire = obstacles.OfType<Obstacle_Fire>().Single(ob => ob.transform.position.z == 112);
        Obstacle_Mushroom mushroom = obstacles.OfType<Obstacle_Mushroom>().Single(ob => ob.transform.position.z == 114);
        Obstacle_Barricade barricade = obstacles.OfType<Obstacle_Barricade>().Single(ob => ob.transform.position.z == 116);
        Assert.False(rock.rockObj.activeSelf);
        Assert.Equal(-5, cast.transform.localPosition.y);

        // Rush and invincibility from the second road; then the third road's right lane.
        Assert.True(RunTo(25.5f));
        Lane(4);
        Assert.True(RunTo(29));
        Lane(0);
        Assert.True(RunTo(109.6f));
        Lane(4);
        int[] hp = Heroes.Select(h => h.GetHp()).ToArray();
        Assert.True(RunTo(118));
        // Near the team the barrel rolls at it, the rock drops, the fire spins, the mushroom plays ...
        Assert.True(cast.noBroken.transform.position.z < 105);
        Assert.True(rock.rockObj.activeSelf);
        Assert.NotEqual(0, fire.transform.eulerAngles.y);
        Assert.True(mushroom.defaultAnima.isPlaying);
        // ... and an invincible hero knocks the mushroom and the barricade aside, unhurt.
        Run(0.5f);
        Assert.True(Mathf.Abs(mushroom.transform.position.x - 4) > 20);
        Assert.True(Mathf.Abs(barricade.transform.position.x - 4) > 20);
        Assert.Equal(hp, Heroes.Select(h => h.GetHp()));

        // Once the rush is over, in the left lane the next barrel rolls at the leader: it breaks on it and takes its
        // share of the leader's hp.
        Assert.True(Until(() => !Heroes[0].IsInvincibleState(), 5));
        Lane(-4);
        Obstacle_Cast next = obstacles.OfType<Obstacle_Cast>().Single(ob => ob.transform.position.z == 190);
        int before = 0;
        Assert.True(Until(() => { if (!next.isTriggered) before = Heroes[0].GetHp(); return next.isTriggered; }, 3));
        Assert.False(next.noBroken.activeSelf);
        Assert.Equal(before - Mathf.CeilToInt(Heroes[0].GetMaxHp() * 0.1f), Heroes[0].GetHp());
        // Broken, it rolls no further.
        Vector3 at = next.noBroken.transform.position;
        Run(0.2f);
        Assert.Equal(at, next.noBroken.transform.position);

        // The mushroom, put away 3 s after it played, is taken from the pool again ahead of the team: it plays again.
        Assert.True(Until(() => !mushroom.gameObject.activeSelf, 3));
        third.CreateObstacle(70006, third.itemParent, new Vector3(-4, 0, 95), third.inDirection.normalized);
        Assert.Same(mushroom, third.curObstacleList.Last());
        Assert.True(Until(() => mushroom.defaultAnima.isPlaying, 2));
        NoExceptions();
    }
}
