/*
 * Drives the menu's achievement, adventure-record and redeem-code pads with clicks, and checks
 * what their rows and tips show and what they pay into the player's coins and diamonds. Each test
 * seeds its state first: achievement progress and materials, saved records, or the codes typed in.
 * It then boots to the menu and opens the pad. Where a result must be saved, the achievement test
 * restarts to the title and checks it again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 22-24: achievements, adventure records, redeem codes.
public class RecordsTests : GameTest
{

    /// <summary>
    /// Rows come back in the list's child order, so the order asserts below check the order the
    /// rows are shown in.
    /// </summary>
    static achieItem[] AchievementRows() =>
        Pad<Pad_achievement>().transform.Find("Panel/achiList").Cast<Transform>().Select(t => t.GetComponent<achieItem>()).ToArray();

    [Fact]
    public void ACompleteAchievementPaysItsRewardOnceAndStaysClaimed()
    {
        BootToMenu();
        // 400 shows as 40% on row 120001 below.
        AchievementManager.SetAchiProgress(120001, 400);       // a run's distance, as the results screen adds it
        Player.MaterialProps.AddConsumablesData(60001, 25);    // chips enough to unlock the first pet
        Click(Pad_GameStart.Instance.HandBook.gameObject);
        // Unlocking the pet completes achievement 120301, which lights the menu's red point.
        Click(Pad<Pad_Pet>().LockBtn);
        Click(Find(Pad<Pad_Pet>(), "Btn_Close"));
        Run(0.5f);
        Assert.True(Pad_GameStart.Instance.AchiRedPoint.activeSelf);

        Click(Pad_GameStart.Instance.Achie.gameObject);
        achieItem[] rows = AchievementRows();
        // The completed, unclaimed 120301 comes first, ahead of the rest in ID order.
        Assert.Equal(new[] { 120301, 120001, 120101, 120201, 120401 }, rows.Select(r => r.achiData.Achi_IndexID));
        Assert.True(rows[0].btnReceive.activeSelf);
        Assert.Equal(("解锁1只宠物", "进度 40%"), (rows[0].TaskDesc.text, rows[1].Taskspeed.text));

        Click(rows[0].btnReceive);                             // reward 111004: 5,000 coins
        // 5,000 paid on top of 1,000 gives 6,000, so the player starts with 1,000 coins.
        Assert.Equal(6000, Player.coin);
        Assert.Equal("获得金币x5000!", Pad<Pad_ConfirmDialog>().txt_content.text);
        Run(1);                                                // the row slides out; the claimed one goes last
        rows = AchievementRows();
        Assert.Equal(120301, rows.Last().achiData.Achi_IndexID);
        Assert.True(rows.Last().btnComplete.activeSelf && !rows.Last().btnReceive.activeSelf);
        Assert.False(Pad_GameStart.Instance.AchiRedPoint.activeSelf);

        // After a restart the claim is still done, and the unchanged 6,000 shows nothing was paid
        // twice.
        RestartToTitle();
        Click(GameObject.Find("GameStartButton"));
        // Waits for the start button's move to finish before the achievement button is clicked.
        Assert.True(Until(() => GameStartScripts.isMoveOne));
        Click(Pad_GameStart.Instance.Achie.gameObject);
        Assert.True(AchievementRows().Last().btnComplete.activeSelf);
        Assert.Equal(6000, Player.coin);
        NoExceptions();
    }

    [Fact]
    public void AdventureRecordsListTheSavedScoresAndDistancesBestFirst()
    {
        // Three results, saved in the order the runs ended, as the results screen saves them.
        int[] scores = { 300, 900, 500 };
        // Each pass saves slot i for scores and for distances, with the first hero at level i + 1
        // so each row's level shows which run it was. The distance is the score times ten, and the
        // third hero id is 0, so Hero2 stays hidden.
        for (int i = 0; i < scores.Length; i++)
        {
            AllAdventureRecordData record = new AllAdventureRecordData();
            record.Set(new[] { 20001, 20002, 0 }, new[] { i + 1, 1, 0 }, scores[i]);
            record.Save("Score" + i);
            record.Set(new[] { 20001, 20002, 0 }, new[] { i + 1, 1, 0 }, scores[i] * 10);
            record.Save("Distance" + i);
        }
        BootToMenu();
        Click(Pad_GameStart.Instance.Adventrue.gameObject);
        Run(0.1f);                                             // the tabs are wired on the pad's first frame
        Pad_AdventrueRecorda pad = Pad<Pad_AdventrueRecorda>();
        Transform content = pad.transform.Find("ScrollView/Viewport/Content");
        string[] Rows() => content.Cast<Transform>().Select(r =>
            r.Find("Rank").GetComponent<Text>().text + " " + r.Find("Record").GetComponent<Text>().text + " " +
            r.Find("Hero0/Level").GetComponent<Text>().text + " " + r.Find("Hero2").gameObject.activeSelf).ToArray();
        // Sorted best first: 900 (pass 1, level 2), then 500 (pass 2, level 3), then 300 (pass 0,
        // level 1).
        Assert.Equal(new[] { "1 900 2级 False", "2 500 3级 False", "3 300 1级 False" }, Rows());

        Click(Find(pad, "DistanceButton"));
        Run(0.1f);                                             // the score rows go at the frame's end
        Assert.Equal(new[] { "1 9000米 2级 False", "2 5000米 3级 False", "3 3000米 1级 False" }, Rows());
        Assert.Equal(-318, ((RectTransform)content.GetChild(2)).anchoredPosition.y);

        Click(Find(pad, "CancalButton"));
        Assert.False(pad.IsShow());
        NoExceptions();
    }

    [Fact]
    public void TheRedeemPadAnswersEachCodeAndPaysAGoodOneOnce()
    {
        BootToMenu();
        Click(Pad_GameStart.Instance.btn_RedeemCode.gameObject);
        Pad_RedeemCode pad = Pad<Pad_RedeemCode>();
        // Returns the tip's text, or "" when no tip is shown, so a good code can be told apart
        // from a refused one.
        string Enter(string code)
        {
            pad.keyInput.text = code;
            Click(pad.btn_Sure.gameObject);
            return pad.tips.gameObject.activeSelf ? pad.tips.text : "";
        }
        Assert.Equal("兑换码不能为空", Enter(""));
        Assert.Equal("兑换码不正确", Enter("NOSUCHCODE"));
        Assert.Equal("兑换码已过期", Enter("SPRING2018"));
        Run(2);                                                // the tip floats up and hides

        // No tip: the code was taken, and the success window opens in place of the tip.
        Assert.Equal("", Enter("WELCOME2025"));               // reward 112001: 1,000 coins and 10 diamonds
        Assert.True(pad.successWindow.activeSelf && !pad.mainWindow.activeSelf);
        // Only the first two of five item slots show, one for the coins and one for the diamonds.
        Assert.Equal(new[] { true, true, false, false, false }, pad.itemList.Select(i => i.gameObject.activeSelf));
        // 1,000 + 1,000 = 2,000 coins, and 50 + 10 = 60 diamonds, so the player starts with 50
        // diamonds.
        Assert.Equal((2000, 60), (Player.coin, Player.diamond));
        Click(pad.btn_SucSure.gameObject);
        Assert.False(pad.IsShow());

        // Another code of the same type, and the same code again, pay nothing.
        Click(Pad_GameStart.Instance.btn_RedeemCode.gameObject);
        // A code of the same type is refused with the same tip as a code already used.
        Assert.Equal("已领取过此次奖励", Enter("FRIEND2025"));
        Assert.Equal("已领取过此次奖励", Enter("WELCOME2025"));
        Assert.Equal((2000, 60), (Player.coin, Player.diamond));
        NoExceptions();
    }
}
