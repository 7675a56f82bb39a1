using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The run's end and its side trip (jobs 14-16): the bonus level, pause and settings, death, revive and results.
public class RunEndTests : GameTest
{

    // A player moving a slider: it takes the value, its handlers run on the drag and on the release.
    static void Slide(Component pad, string path, float value)
    {
        Slider slider = pad.transform.Find(path).GetComponent<Slider>();
        slider.value = value;
        ExecuteEvents.Drag(slider.gameObject, Vector2.zero, Vector2.right, 2);
    }

    // Every hero takes a deadly hit (GameMountPoint's hit on a hero); the revive offer opens once they are down.
    Pad_Resurrection KillTheTeam()
    {
        for (int i = 0; i < 3; i++) GameMountPoint.Instance.PlayerInjured(Team.teamInfo.teamRole[i], 999999);
        Pad_Resurrection pad = Pad_GamePlay.Instance.UI_Resurrection;
        Assert.True(Until(() => pad.IsShow(), 5));
        Run(0.1f);
        return pad;
    }

    [Fact]
    public void ThePortalLeadsToTheBonusLevelForItsTimeThenBackToTheRunWhereItWas()
    {
        StartRun();
        // The bonus level's portal, in the team's lane 30 m on (the third difficulty's formations hold it).
        RoadScript second = InfiniteObjectGenerator.instance.firstRoad.nextRoads[0];
        second.AddOneItem(14001, second.itemParent.InverseTransformPoint(new Vector3(0, 1, 30)));
        Assert.True(Until(() => Scene == "SpecialRank", 5));
        float jumped = Time.realtimeSinceStartup;

        // The run's roads wait under the kept generator, hidden; the bonus level lays its own roads of coins.
        Assert.False(InfiniteObjectGenerator.instance.gameObject.activeInHierarchy);
        int coins = GlobalData.Coin;
        Run(3);
        Assert.True(Team.transform.position.z > 40);
        Assert.Contains(GameManager.Instance.specialInfiniteObjectGenerator.RoadsPool["sewer_01_1"], r => r.isUse);
        Assert.True(GlobalData.Coin > coins);
        Assert.Contains(Pad_GameBuff.Instance.m_buff_icon.Single().m_time.text, new[] { "16", "17" });   // the level's time left

        // Its 20 s over, the team is back on the run's road where it took the portal, and runs on.
        Assert.True(Until(() => Scene == "Running", 20));
        Assert.InRange(Time.realtimeSinceStartup - jumped, 19.5f, 21f);
        Run(0.1f);
        Assert.InRange(Team.transform.position.z, 29, 35);
        Assert.True(second.gameObject.activeInHierarchy);
        Assert.False(BuffManager.player_buff.ContainsKey(14001) || BuffManager.player_buff.ContainsKey(17001));
        Run(1);
        Assert.InRange(Team.transform.position.z, 40, 55);
        NoExceptions();
    }

    [Fact]
    public void PauseHoldsTheRunSetsTheVolumesAndContinuesOrEndsIt()
    {
        StartRun();
        Run(1);
        GameObject pauseButton = Find(Pad_GamePlay.Instance, "PauseButton");
        Click(pauseButton);
        Pad_Pause pause = Pad_GamePlay.Instance.UI_Pause;
        Assert.True(pause.IsShow());
        Run(0.1f);
        float z = Team.transform.position.z;
        Run(1);
        Assert.Equal(z, Team.transform.position.z);
        Slide(pause, "Music/MusicSlider", 0.3f);
        Slide(pause, "Sound/SoundSlider", 0.6f);
        Assert.Equal((0.3f, 0.6f), (AudioManager.music_volume, AudioManager.sound_volume));

        Click(Find(pause, "ContinueButton"));
        Assert.False(pause.IsShow());
        Run(1);
        Assert.InRange(Team.transform.position.z - z, 14, 16);

        // The settings overlay holds the run too, until it is closed.
        Pad_MapleStory1 maple = Object.FindObjectOfType<Pad_MapleStory1>();
        Click(Find(maple, "SetupButton"));
        Assert.True(maple.Set.activeSelf && Time.timeScale == 0);
        Click(Find(maple, "Set/QuitButton"));
        Assert.True(!maple.Set.activeSelf && Time.timeScale == 1);

        // Paused again, the sliders show the volumes set; back ends the run on its results, whose OK goes to the menu.
        Click(pauseButton);
        Run(0.1f);
        Assert.Equal(0.3f, pause.transform.Find("Music/MusicSlider").GetComponent<Slider>().value);
        Click(Find(pause, "BackButton"));
        Pad_Calc results = Pad_GamePlay.Instance.UI_Calc;
        Assert.True(results.IsShow() && !pause.IsShow());
        Run(0.1f);
        Assert.Equal(0, Time.timeScale);
        Click(Find(results, "OKButton"));
        Assert.True(Until(() => Scene == "GameStart" && Pad_GameStart.Instance != null, 20));
        Assert.Equal(1, Time.timeScale);
        NoExceptions();
    }

    [Fact]
    public void TheSettingsSetTheVolumesWhichAreKept()
    {
        BootToMenu();
        Click(Pad_GameStart.Instance.Set.gameObject);
        Pad_Set set = Pad<Pad_Set>();
        Run(0.1f);
        Slide(set, "Music/MusicSlider", 0.25f);
        Slide(set, "Sound/SoundSlider", 0.5f);
        Click(Find(set, "But_About"));
        Assert.True(set.About.activeSelf);
        Click(Find(set, "Img_About/about"));
        Click(Find(set, "But_Help"));
        Assert.True(set.Help.activeSelf && !set.About.activeSelf);
        Click(Find(set, "Img_Help/help"));
        Assert.False(set.Help.activeSelf);
        Assert.False(Find(set, "But_Restore").activeSelf);     // the restore button is hidden by the pad itself
        Click(Find(set, "ContinueButton"));
        Assert.False(set.IsShow());

        RestartToTitle();
        Assert.Equal((0.25f, 0.5f), (AudioManager.music_volume, AudioManager.sound_volume));
        NoExceptions();
    }

    [Fact]
    public void TheFallenTeamRevivesForDiamondsThenTheResultsPayOutAndKeepTheRecords()
    {
        StartRun();
        (int coin, int diamond, int food) wallet = (Player.coin, Player.diamond, Player.food);
        Run(3);
        Pad_Resurrection offer = KillTheTeam();
        Assert.Equal(("10", "3"), (Find(offer, "OKButton/Money").GetComponent<Text>().text, Find(offer, "Tips/Count").GetComponent<Text>().text));
        Click(Find(offer, "OKButton"));
        Assert.False(offer.IsShow());
        Assert.Equal(wallet.diamond - 10, Player.diamond);
        Assert.All(Team.teamInfo.teamCharacterInfo, h => Assert.False(h.isDead));
        Run(4);                                                 // the revive's rush over

        // The second fall costs 20, and the video is offered no more; declining opens the results.
        KillTheTeam();
        Assert.Equal("20", Find(offer, "OKButton/Money").GetComponent<Text>().text);
        Assert.False(Find(offer, "LookButton").activeSelf);
        Click(Find(offer, "BackButton"));
        Pad_Calc results = Pad_GamePlay.Instance.UI_Calc;
        Assert.True(results.IsShow());
        Run(0.1f);
        int distance = System.Convert.ToInt32(GlobalData.Distance);
        Assert.Equal(distance.ToString("#,0"), Find(results, "Distance").GetComponent<Text>().text);
        Assert.True(GlobalData.Coin > 0);
        Assert.Equal((wallet.coin + GlobalData.Coin, wallet.diamond - 10 + GlobalData.Diamond, wallet.food + GlobalData.FoodProp),
            (Player.coin, Player.diamond, Player.food));
        Assert.True(Find(results, "Distance/NewRecord").activeSelf);
        Assert.Equal(distance, GlobalData.s_adventureDistanceData.Single().record_num);
        Assert.Equal(distance, SaveData.GetInt("AchiType1"));  // the distance achievement's progress
        int score = GlobalData.LastScore;                       // the kills on the way scored
        Assert.True(score > 0);
        Assert.Equal(score.ToString("#,0"), Find(results, "Score").GetComponent<Text>().text);
        Assert.Equal(score, GlobalData.s_adventureScoreData.Single().record_num);

        Click(Find(results, "OKButton"));
        Assert.True(Until(() => Scene == "GameStart" && Pad_GameStart.Instance != null, 20));
        RestartToTitle();
        Assert.Equal(distance, GlobalData.s_adventureDistanceData.Single().record_num);
        Assert.Equal(score, GlobalData.s_adventureScoreData.Single().record_num);
        NoExceptions();
    }

    [Fact]
    public void WithoutDiamondsTheReviveOpensTheShopAVideoRevivesOnceAndTheCountdownEndsTheRun()
    {
        StartRun();
        Player.SetDiamond(-45);
        Pad_Resurrection offer = KillTheTeam();
        Assert.True(Find(offer, "LookButton").activeSelf);
        Text countdown = Find(offer, "CountDownTime").GetComponent<Text>();
        Run(2);
        Assert.Equal("7", countdown.text);

        // 5 diamonds of 10: the shop opens on its diamond tab and the countdown holds until it is closed.
        Click(Find(offer, "OKButton"));
        Pad_Shop shop = Pad_GamePlay.Instance.UI_Shop;
        Assert.True(shop.IsShow() && offer.IsShow());
        Assert.True(shop.m_ShopList[2].gameObject.activeSelf);
        Run(3);
        Assert.Equal("7", countdown.text);
        Click(Find(shop, "QuitButton"));
        Run(1);
        Assert.Equal("6", countdown.text);
        Assert.Equal(5, Player.diamond);

        // A video watched revives the team for free, once.
        Click(Find(offer, "LookButton"));
        Assert.False(offer.IsShow());
        Assert.All(Team.teamInfo.teamCharacterInfo, h => Assert.False(h.isDead));
        Assert.Equal((1, 5), (GlobalData.s_reset_count, Player.diamond));
        Run(4);

        // Left to run out, the countdown opens the results.
        KillTheTeam();
        Assert.False(Find(offer, "LookButton").activeSelf);
        Assert.True(Until(() => Pad_GamePlay.Instance.UI_Calc.IsShow(), 10));
        Assert.False(offer.IsShow());
        NoExceptions();
    }

    // Ten distance records, the best in the last slot: a run's better distance takes the worst one's place, and the
    // best is still there after a restart.
    [Fact]
    public void AFullRecordTableDropsItsWorstRecord()
    {
        for (int i = 0; i < 10; i++)
        {
            AllAdventureRecordData record = new AllAdventureRecordData();
            record.Set(new[] { 20001, 20002, 20003 }, new[] { 1, 1, 1 }, 100 + 100 * i);
            record.Save("Distance" + i);
        }
        StartRun();
        Assert.True(Until(() => GlobalData.Distance > 130, 10));
        Click(Find(KillTheTeam(), "BackButton"));
        Run(0.1f);
        int distance = System.Convert.ToInt32(GlobalData.Distance);
        Assert.True(Find(Pad_GamePlay.Instance.UI_Calc, "Distance/NewRecord").activeSelf);

        RestartToTitle();
        Assert.Equal(new[] { 1000, 900, 800, 700, 600, 500, 400, 300, 200, distance },
            GlobalData.s_adventureDistanceData.Select(r => r.record_num).OrderByDescending(n => n));
        NoExceptions();
    }
}
