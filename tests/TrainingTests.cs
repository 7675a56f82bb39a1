/*
 * Drives the timed training run end to end: OpenTraining boots to the menu with hero 20001 at
 * level 1 and the tutorial passed, sets an exact coin balance and opens the training pad from the
 * nest. StartTraining pays the 2,000-coin fee from 6,000 and waits through the Training scene's
 * countdown until touch input is enabled. The tests then check the 60-second clock, the 1,000 m
 * distance limit, an obstacle stun and the refusal of the fee when coins are short, each through
 * the HUD clock text, player state or the results pad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Training (job 17): from the nest's training button, with the first hero hatched.
public class TrainingTests : GameTest
{
    /// <summary>
    /// Hides the base class's Hud with the training-run HUD, whose PlayGameTime child shows the
    /// clock as mm:ss.
    /// </summary>
    static new Pad_Traning Hud => Pad_GamePlay.Instance.UI_Traning;
    static string TimeLeft => Hud.transform.Find("PlayGameTime").GetComponent<Text>().text;

    Pad_Training OpenTraining(int coins)
    {
        Start.Scenes.PassTutorial = true;
        PlayerPrefs.SetInt("20001level", 1);
        BootToMenu();
        Assert.True(Until(() => GameAttribute.gameAttribute.packageIndex == 0));
        // SetCoin adds its argument, so subtracting the current coins leaves exactly the requested
        // amount.
        Player.SetCoin(coins - Player.coin);
        Click(Pad_GameStart.Instance.InsectNest.gameObject);
        Run(0.1f);
        Click(Pad<Pad_Nest>().Xunlian.gameObject);
        Pad_Training pad = Pad<Pad_Training>();
        Assert.True(pad.IsShow());
        Run(0.1f);
        return pad;
    }

    // Into the Training scene for 2,000 coins, past its Ready, 3-2-1, Go.
    void StartTraining()
    {
        Click(OpenTraining(6000).GameStay.gameObject);
        // 6,000 − 2,000 = 4,000 coins, and the saved entry count rises to 1.
        Assert.Equal((4000, 1), (Player.coin, SaveData.GetInt("enterNumb")));
        Assert.True(Until(() => Scene == "Training" && PlayerManager.instance != null, 20));
        Run(0.5f);
        Assert.False(TouchController.isEnableInput);
        Assert.True(Find(Hud, "ReadyGo").activeSelf);
        // Input stays off through the countdown and must come back within 6 s.
        Assert.True(Until(() => TouchController.isEnableInput, 6));
    }

    [Fact]
    public void TheTrainingChargesItsFeeRunsAfterTheThiefAgainstTheClockAndPaysOut()
    {
        StartTraining();
        PlayerManager team = PlayerManager.instance;
        Assert.Equal(20001, team.teamInfo.teamCharacterInfo[0].hero_id);
        Assert.True(team.thiefScript.moving);
        Run(5);
        // Five seconds in, the clock has counted down from 60.
        Assert.Equal("00:55", TimeLeft);
        Assert.InRange(team.transform.position.z, 70, 80);
        Assert.True(team.thiefScript.transform.position.z > team.transform.position.z);
        Assert.True(GameManager.Instance.specialInfiniteObjectGenerator.RoadsPool["training_01"].Count >= 2);
        Assert.True(GlobalData.Coin > 0);

        // At the minute the results show, in their training layout, and pay out; OK goes back to the menu.
        Pad_Calc results = Pad_GamePlay.Instance.UI_Calc;
        // The results pad must show within the 56 s left on the clock, or earlier if the distance
        // limit ends the run.
        Assert.True(Until(() => results.IsShow(), 56));
        Assert.Equal("00:00", TimeLeft);
        Assert.InRange(GlobalData.Distance, 600, 1000);
        Run(0.1f);
        Assert.False(Find(results, "ScoreImage").activeSelf);
        // The run's coins and food props are added to the balances left after the fee and the
        // starting 30 food.
        Assert.Equal((4000 + GlobalData.Coin, 30 + GlobalData.FoodProp), (Player.coin, Player.food));
        Click(Find(results, "OKButton"));
        Assert.True(Until(() => Scene == "GameStart" && Pad_GameStart.Instance != null, 20));
        NoExceptions();
    }

    [Fact]
    public void TheDistanceLimitEndsTheTrainingBeforeTheClock()
    {
        StartTraining();
        Run(2);
        // With the limit at 1,000 m, the results follow within a second, while the clock still
        // reads about 58 s.
        GlobalData.Distance = 995;                             // the team 5 m short of the limit
        Assert.True(Until(() => Pad_GamePlay.Instance.UI_Calc.IsShow(), 1));
        Assert.Equal("00:58", TimeLeft);
        NoExceptions();
    }

    [Fact]
    public void AnObstacleHitStunsTheTeamForItsThreeSeconds()
    {
        StartTraining();
        PlayerManager.instance.teamInfo.animatorControllers[0].StopAndDizzy(3);   // as a hit in training does
        // StopAndDizzy(3) stops the team at once; 2.5 s later it is still stopped and input off,
        // and within the next second both return.
        Assert.Equal(0, GameAttribute.gameAttribute.currentSpeed);
        Run(2.5f);
        Assert.Equal(0, GameAttribute.gameAttribute.currentSpeed);
        Assert.False(TouchController.isEnableInput);
        Assert.True(Until(() => TouchController.isEnableInput, 1));
        Assert.True(GameAttribute.gameAttribute.currentSpeed > 0);
        NoExceptions();
    }

    // The fee, 2,000 coins for the first entry, is refused with 1,500: a dialog offers the shop.
    [Fact]
    public void TheFeeIsRefusedWithoutEnoughCoins()
    {
        Pad_Training pad = OpenTraining(1500);
        Click(pad.GameStay.gameObject);
        Assert.True(Pad<Pad_ConfirmDialog>().IsShow());
        Assert.Equal("金币不足,是否购买？", Pad<Pad_ConfirmDialog>().txt_content.text);
        Run(1);
        // Nothing is charged, no entry is counted and the scene stays on the menu.
        Assert.Equal((1500, 0), (Player.coin, SaveData.GetInt("enterNumb")));
        Assert.Equal("GameStart", Scene);
        NoExceptions();
    }
}
