using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Job 27: the tutorial (NoviceGuide) of a first start: its steps in the menu, the nest, the run and the pet pad,
// and its progress kept over a restart.
public class TutorialTests : GameTest
{
    static NoviceGuide Guide => NoviceGuide.Instance;
    static Pad_GameStart Menu => Pad_GameStart.Instance;
    // The step the guide shows, 0 when it is hidden.
    static int Step => Guide.gameObject.activeSelf ? Guide.GetTeachIndex() : 0;

    // Taps on the guide's mask, each moving on a step that highlights no button.
    static void Next(int taps = 1)
    {
        for (int i = 0; i < taps; i++) Click(Guide.m_teach_left_up.gameObject);
    }

    // A touch of the run's screen from one point to another, frame by frame, as pad_gameplay reads it.
    static void Touch(float x0, float y0, float x1, float y1)
    {
        Input.mousePosition = new Vector3(x0, y0);
        Input.SetMouseButton(0, true);
        Engine.Tick(1f / 30);
        Input.mousePosition = new Vector3(x1, y1);
        Engine.Tick(1f / 30);
        Input.SetMouseButton(0, false);
        Engine.Tick(1f / 30);
    }

    void StartToMenu(bool restart)
    {
        if (restart) RestartToTitle(); else BootToTitle();
        Assert.True(Until(() => Logs.Count(l => l.StartsWith("package_index")) == (restart ? 2 : 1)));   // the server replies are in
        Click(GameObject.Find("GameStartButton"));
        Assert.True(Until(() => GameStartScripts.isMoveOne));
    }

    // Big step 1, from a first start: the menu points at the nest, where the first hero hatches; closing it saves.
    void HatchTheFirstHero()
    {
        StartToMenu(false);
        Assert.True(Until(() => Step == 1, 1));
        Click(Menu.InsectNest.gameObject);
        Assert.Equal(2, Step);
        Next(4);
        Assert.Equal(6, Step);
        Pad_Nest nest = Pad<Pad_Nest>();
        Click(nest.Fuhua_Feed);
        Assert.True(Until(() => Step == 7, 4));                  // once the hatch has played
        Next();
        Click(Find(nest, "Btn_Close"));
        Assert.Equal(9, Step);
    }

    // Big step 2: the adventure button, the pre-battle pad and its pets tab, the start; the run opens step 17.
    void StartTheFirstRun()
    {
        Assert.Equal(9, Step);
        Click(Menu.MapleStory.gameObject);
        Next(5);
        Assert.Equal(15, Step);
        Pad_Prewarprops pre = Pad<Pad_Prewarprops>();
        Click(Find(pre, "PetButton"));
        Assert.Equal(16, Step);
        Click(Find(pre, "StartButton"));
        Assert.True(Until(() => Scene == "Running" && Step == 17, 20));
        Assert.True(PlayerManager.instance.isTeachStopMove);
    }

    [Fact]
    public void AFirstStartIsGuidedThroughTheNestTheRunThePetsAndTheDressAndStaysDoneAfterARestart()
    {
        HatchTheFirstHero();
        Assert.Equal(1, GlobalData.GetAllCharacterInfosById(20001).level);
        StartTheFirstRun();
        InfiniteObjectGenerator generator = InfiniteObjectGenerator.instance;
        Assert.False(generator.firstRoad.gameObject.activeSelf);
        Assert.All(generator.teachRoads, r => Assert.True(r.gameObject.activeSelf));

        // The fight: a swipe, then an ant comes; a held touch runs at it up to the mushrooms, a tap jumps them;
        // the second road stops the team again; two taps on the first hero's head end the fight's steps.
        Next(2);
        Touch(540, 800, 900, 800);
        Assert.True(Until(() => Step == 20, 2));
        Assert.Contains(GlobalData.s_enemyDictionary["monster_mayi"], e => e.gameObject.activeSelf && e.m_attribute.enemy_id == 39001);
        Next(2);
        Touch(540, 800, 540, 800);
        Assert.True(Until(() => Step == 23, 10));
        Assert.InRange(PlayerManager.instance.transform.position.z, 79, 82);   // 15 m before the mushrooms
        Next();
        Touch(540, 800, 540, 800);
        Click(GameObject.Find("TouchController"));
        Assert.True(Until(() => Step == 25, 5));
        Assert.Equal("sewer_03", generator.currentRoad.name);
        Next(2);
        Touch(160, 200, 160, 200);
        Assert.Equal(28, Step);
        Touch(160, 200, 160, 200);
        Assert.Equal((0, TeachStepType.TEACH_PET), (Step, Guide.GetBigTeachIndex()));
        Assert.False(PlayerManager.instance.isTeachStopMove);

        // Back on the menu after the run, the pet pad shows the pets' steps, and only once.
        Pad_GamePlay.Instance.UI_Calc.ShowPad(true);             // as the run's end shows it
        Run(0.5f);
        Click(Find(Pad_GamePlay.Instance.UI_Calc, "OKButton"));
        Assert.True(Until(() => Scene == "GameStart" && Menu != null, 20));
        Run(1);
        Assert.Equal(0, Step);
        Click(Menu.HandBook.gameObject);
        Assert.Equal(29, Step);
        Next(7);
        Assert.Equal((0, TeachStepType.TEACH_FOOD), (Step, Guide.GetBigTeachIndex()));
        Click(Find(Pad<Pad_Pet>(), "Btn_Close"));
        Click(Menu.HandBook.gameObject);
        Assert.Equal(0, Step);
        Click(Find(Pad<Pad_Pet>(), "Btn_Close"));

        // The nest shows the dress steps; closing it, the menu points at the nest again: the food left hatches
        // the second hero.
        Click(Menu.InsectNest.gameObject);
        Assert.Equal(36, Step);
        Next(4);
        Click(Find(Pad<Pad_Nest>(), "Btn_Close"));
        Assert.Equal(41, Step);
        Click(Menu.InsectNest.gameObject);
        Assert.Equal(0, Step);
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, SaveData.GetIntArray("NoviceGuide_StepArray"));
        NoExceptions();

        // A restart: the tutorial is over, and the menu pops the day's gift pack it held back.
        StartToMenu(true);
        Assert.False(Guide.IsTeach());
        Assert.StartsWith("FPS:", GameObject.Find("ShowFps").GetComponent<UnityEngine.UI.Text>().text);   // the frame rate shows still
        Assert.True(Until(() => Pad<Pad_Package>().IsShow(), 2));
        Assert.Equal(0, Step);
        NoExceptions();
    }

    [Fact]
    public void ARestartInTheMiddleResumesAtTheLastBigStepBegun()
    {
        // After the nest's steps, the battle's first step, with the hatched hero kept.
        HatchTheFirstHero();
        StartToMenu(true);
        Assert.True(Until(() => Step == 9, 1));
        Assert.Equal(1, GlobalData.GetAllCharacterInfosById(20001).level);

        // During the run's fight: no step on the menu, and the next run's fight starts again at its first step.
        StartTheFirstRun();
        Next(3);
        StartToMenu(true);
        Run(1);
        Assert.Equal((0, TeachStepType.TEACH_FIGHTING), (Step, Guide.GetBigTeachIndex()));
        Click(Menu.MapleStory.gameObject);
        Click(Find(Pad<Pad_Prewarprops>(), "StartButton"));
        Assert.True(Until(() => Scene == "Running" && Step == 17, 20));
        NoExceptions();
    }
}
