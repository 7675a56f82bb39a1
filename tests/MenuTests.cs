/*
 * Drives the main menu the way a player would, by clicking its buttons and dragging models through
 * Input and Engine ticks. It then checks what each action saves or changes: the team order in
 * BattlePlayer, stamina, diamonds, pads shown, the gift pack and pre-battle props and pets. Most
 * tests start from BootToMenu or OpenPreBattle, and each ends with NoExceptions, so any exception
 * logged on the way fails the test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 6-7: main menu (team, adventure start, loading, free diamonds, icons, gift-pack pop-up), pre-battle props and pets.
public class MenuTests : GameTest
{
    static Pad_GameStart Menu => Pad_GameStart.Instance;
    /// <summary>
    /// Null when the confirm dialog is hidden, so comparing its text also checks that the dialog is
    /// shown.
    /// </summary>
    static string Dialog => Pad<Pad_ConfirmDialog>().IsShow() ? Pad<Pad_ConfirmDialog>().txt_content.text : null;

    // Presses on one team slot's model, moves to another slot (or the offset from it) and lets go.
    static void DragModel(int from, int to, Vector3 offset = default)
    {
        // Screen points of the first child, the model, in each slot. The offset is added in world
        // space before projecting.
        Vector3 a = Camera.main.WorldToScreenPoint(Menu.RoleParentObj[from].transform.GetChild(0).position);
        Vector3 b = Camera.main.WorldToScreenPoint(Menu.RoleParentObj[to].transform.GetChild(0).position + offset);
        // Press, move and release each get their own tick, so the game sees three separate frames
        // of input.
        Input.mousePosition = a;
        Input.SetMouseButton(0, true);
        Engine.Tick(1f / 30);
        Input.mousePosition = b;
        Engine.Tick(1f / 30);
        Input.SetMouseButton(0, false);
        Engine.Tick(1f / 30);
    }

    void OpenPreBattle()
    {
        BootToMenu();
        // Waits until stamina reads 30 before opening the pre-battle pad.
        Assert.True(Until(() => Player.physical_strength == 30));
        Click(Menu.MapleStory.gameObject);
        Assert.True(Pad<Pad_Prewarprops>().IsShow());
    }

    [Fact]
    public void TheTeamIsSetThenAnAdventureCostsStaminaAndLoadsTheRun()
    {
        BootToMenu();
        Assert.True(Until(() => Player.physical_strength == 30));
        Run(2);   // the models have slid in
        Click(Menu.QuitCharacter[2].gameObject);
        // Slot 2 emptied is saved as -1 in the comma-separated team of hero indices.
        Assert.Equal("0,1,-1", SaveData.GetString("BattlePlayer"));
        Run(0.6f);                                   // the model slides out
        // With a slot empty, the adventure button shows the short-team notice instead of opening
        // the pre-battle pad.
        Click(Menu.MapleStory.gameObject);           // a team of two does not go
        Assert.True(Menu.shortbattle.activeSelf);
        Assert.False(Pad<Pad_Prewarprops>().IsShow());
        Click(Find(Menu, "shortbattle/SureButton"));

        // Re-filling slot 2 with role icon 4 saves "0,1,4". Dragging slot 0 onto slot 2 swaps them
        // to "4,1,0".
        Click(Menu.AddCharacter[2].gameObject);
        Run(0.5f);
        Click(Menu.roleIcon[4]);
        Assert.Equal("0,1,4", SaveData.GetString("BattlePlayer"));
        Run(1.2f);
        DragModel(0, 2);
        Assert.Equal("4,1,0", SaveData.GetString("BattlePlayer"));
        Assert.NotEqual(0, GameObject.Find("_Rendering").transform.GetChild(0).eulerAngles.y);   // the model viewer's too

        Click(Menu.MapleStory.gameObject);
        // Hero ids follow the saved indices as 20001 + index: 4, 1, 0 give 20005, 20002, 20001.
        Assert.Equal(new[] { 20005, 20002, 20001 }, GameAttribute.gameAttribute.currentUseCharacters.Select(c => c.hero_id));
        Click(Find(Pad<Pad_Prewarprops>(), "StartButton"));
        Assert.True(Until(() => Scene == "GameLoading"));
        // Starting the adventure takes 5 stamina, from 30 to 25.
        Assert.Equal(25, Player.physical_strength);
        Pad_Loading loading = Pad_Loading.Instance;
        Assert.Contains(loading.m_tips.text, DataBase.Instance.TipsDatas.Select(t => t.tip_text));
        Assert.True(Until(() => loading.m_progressValue == 100));
        Assert.Equal(new[] { "monster_mayi", "monster_toudan", "monster_sheshou" }, GlobalData.s_enemyDictionary.Keys);
        // Loading fills one pool per enemy kind with 15 inactive instances each.
        Assert.All(GlobalData.s_enemyDictionary.Values, pool => Assert.Equal(15, pool.Count(e => e != null && !e.gameObject.activeSelf)));
        NoExceptions();

        Assert.True(Until(() => Scene == "Running"));
        // The order chosen on the menu still holds once the Running scene is up.
        Assert.Equal(new[] { 20005, 20002, 20001 }, GameAttribute.gameAttribute.currentUseCharacters.Select(c => c.hero_id));
    }

    [Fact]
    public void AModelLetGoOverTheGroundGoesBackToItsSlot()
    {
        BootToMenu();
        Run(2);
        Transform model = Menu.RoleParentObj[0].transform.GetChild(0);
        Vector3 slot = model.localPosition;
        // A box collider is placed 3 units below slot 1's model, and the drag ends at that same
        // offset. The release therefore lands on this object rather than on another slot's model.
        GameObject ground = new GameObject("Ground");
        ground.AddComponent<BoxCollider>().size = Vector3.one;
        ground.transform.position = Menu.RoleParentObj[1].transform.GetChild(0).position + Vector3.down * 3;
        DragModel(0, 1, Vector3.down * 3);
        Assert.Equal(slot, model.localPosition);
        NoExceptions();
    }

    [Fact]
    public void TheModelViewerReleasesItsRenderTextureWhenTheMenuIsLeft()
    {
        BootToMenu();
        Texture viewer = UnityEngine.UI.Graphic.defaultGraphicMaterial.mainTexture;
        Assert.IsType<RenderTexture>(viewer);
        SceneManager.LoadScene("GameStart");
        Run(1);
        // Unity's overloaded == reports a destroyed object as null, which a plain reference check
        // such as Assert.Null would not.
        Assert.True(viewer == null);
        NoExceptions();
    }

    [Fact]
    public void WithTooLittleStaminaTheRunDoesNotStartAndTheShopIsOffered()
    {
        Servers.Location.Province = "火星";   // the default package index: no gift pack is offered instead of the shop
        OpenPreBattle();
        // SetPhysicalStrength adds its argument: 30 - 26 leaves 4. That is below the 5 a run
        // costs, so the scene and stamina stay as they were.
        Player.SetPhysicalStrength(-26);
        Click(Find(Pad<Pad_Prewarprops>(), "StartButton"));
        Assert.Equal("体力不足,是否购买?", Dialog);
        Run(1);
        Assert.Equal(("GameStart", 4), (Scene, Player.physical_strength));

        Click(Pad<Pad_ConfirmDialog>().SureBtn);
        Assert.True(Pad<Pad_Shop>().IsShow());
        Assert.False(Pad<Pad_Prewarprops>().IsShow());
        NoExceptions();
    }

    [Fact]
    public void TheFreeDiamondButtonPlaysTheVideoAndAddsADiamond()
    {
        BootToMenu();
        int diamonds = Player.diamond;
        Click(Menu.FreeDiamond.gameObject);
        Assert.Equal(diamonds + 1, Player.diamond);
        Assert.Equal("获得钻石x1！", Dialog);
        // The waiting overlay added under the menu while the video runs is gone afterwards.
        Assert.DoesNotContain(Menu.transform.Cast<Transform>(), c => c.name.StartsWith("UI_Wait"));
        NoExceptions();
    }

    // No video ready: the waiting overlay goes and no diamond is given.
    [Fact]
    public void AFreeDiamondVideoThatFailsToLoadTakesAwayItsWaitingOverlay()
    {
        BootToMenu();
        int diamonds = Player.diamond;
        VideoAdSdk.CacheResult = "fail";
        // The finally restores the static CacheResult, so later tests see a video that loads.
        try { Click(Menu.FreeDiamond.gameObject); }
        finally { VideoAdSdk.CacheResult = "success"; }
        Assert.Equal(diamonds, Player.diamond);
        Assert.DoesNotContain(Menu.transform.Cast<Transform>(), c => c.name.StartsWith("UI_Wait"));
        NoExceptions();
    }

    // A pad the scene does not hold is made from its prefab once, then found and closed by its name.
    [Fact]
    public void APadMadeFromItsPrefabIsFoundAgainByItsName()
    {
        BootToMenu();
        int pads = UIManager.Instance.padList.Count;
        UIManager.Instance.OpenPad("Pad_Loading");
        PadBase pad = UIManager.Instance.GetPad("Pad_Loading");
        UIManager.Instance.ClosePad("Pad_Loading");
        // Opening a pad adds it to padList once. Closing it hides it but leaves it in the list.
        Assert.Equal(pads + 1, UIManager.Instance.padList.Count);
        Assert.False(pad.IsShow());
        NoExceptions();
    }

    [Theory]
    [InlineData("Shop", "Pad_Shop")]
    [InlineData("Achie", "Pad_achievement")]
    [InlineData("Adventrue", "Pad_AdventrueRecorda")]
    [InlineData("Set", "Pad_Set")]
    [InlineData("btn_Package", "Pad_Package")]
    [InlineData("btn_RedeemCode", "Pad_RedeemCode")]
    [InlineData("InsectNest", "Pad_Nest")]
    [InlineData("HandBook", "Pad_Pet")]
    [InlineData("MapleStory", "Pad_Prewarprops")]
    public void EveryMenuIconOpensItsPad(string icon, string pad)
    {
        BootToMenu();
        // GetField finds the public field named by the icon on the menu pad, so each row needs a
        // field of that exact name.
        Click(((Component)typeof(Pad_GameStart).GetField(icon).GetValue(Menu)).gameObject);
        Assert.True(UIManager.Instance.GetPad(pad).IsShow());
        NoExceptions();
    }

    // The first menu of the day pops a gift pack of the day's type; the next visit that day does not.
    [Fact]
    public void TheGiftPackPopsOnTheDaysFirstMenu()
    {
        Start.Scenes.PassTutorial = true;
        BootToTitle();
        // Waits for the package_index log so that the package index is known before the start
        // button is tapped.
        Assert.True(Until(() => Logs.Any(l => l.StartsWith("package_index"))));
        Click(GameObject.Find("GameStartButton"));
        Pad_Package pack = Pad<Pad_Package>();
        Assert.True(Until(() => pack.IsShow()));
        // The pack type is the day of the month modulo 5.
        Assert.Equal(DateTime.Now.Day % 5, pack.packageType);

        pack.ShowPad(false);
        // Reloading the menu the same day must not pop the pack again.
        SceneManager.LoadScene("GameStart");
        Run(1);
        Assert.False(Pad<Pad_Package>().IsShow());
        NoExceptions();
    }

    [Theory]
    [InlineData("火星", true)]      // the default package index pops nothing
    [InlineData("北京市", false)]   // nor does a menu during the tutorial
    public void NoGiftPackPopsForTheDefaultIndexOrDuringTheTutorial(string province, bool passTutorial)
    {
        Servers.Location.Province = province;
        Start.Scenes.PassTutorial = passTutorial;
        BootToTitle();
        Assert.True(Until(() => Logs.Any(l => l.StartsWith("package_index"))));
        Click(GameObject.Find("GameStartButton"));
        Assert.True(Until(() => GameStartScripts.isMoveOne));
        Run(1);
        Assert.False(Pad<Pad_Package>().IsShow());
        NoExceptions();
    }

    [Fact]
    public void PropsBoughtAndAPetChosenBeforeTheRunReachIt()
    {
        OpenPreBattle();
        Pad_Prewarprops pre = Pad<Pad_Prewarprops>();
        PreItem invincible = pre.items[0], coins = pre.items[2];   // 2000 coins, 10 diamonds
        Click(coins.btnBuy);
        // The coin prop costs 10 diamonds, from 50 to 40, and its count and label read 1.
        Assert.Equal((40, 1, "1"), (Player.diamond, Player.PrewarProps.GetItemCount(15002), coins.itemNumb.text));

        // The invincible prop costs more than the 1000 coins held, so the coin-shortage dialog
        // opens and nothing is spent.
        Click(invincible.btnBuy);                                  // 1000 coins are not enough
        Assert.Equal("金币不足,是否购买？", Dialog);
        Assert.Equal((1000, 0), (Player.coin, Player.PrewarProps.GetItemCount(13003)));

        Click(Find(pre, "PetButton"));
        Click(pre.PetChooseBtn_Bg[1].gameObject);                   // no pet yet
        Assert.Equal("宠物未解锁!", Dialog);
        Assert.False(pre.PetchooseView.activeSelf);
        // With pet 50001 at level 1, slot 1 can open the chooser. The first entry is picked and
        // then confirmed.
        PetManager.SetPetLv(50001, 1);
        Click(pre.PetChooseBtn_Bg[1].gameObject);
        Click(pre.contentTrans.GetChild(0).gameObject);
        Click(Find(pre, "PetchooseView/SureButton"));
        Assert.True(pre.PetChooseBtn_avatar[1].gameObject.activeSelf);

        Click(Find(pre, "Pad_Prop/Button"));                     // the prop panel slides at the second tap
        Click(Find(pre, "Pad_Prop/Button"));
        Run(2);
        // After the second tap and 2 s of sliding, the prop panel rests at x = 400.
        Assert.Equal(400, pre.transform.Find("Pad_Prop").localPosition.x);

        Click(Find(pre, "StartButton"));
        Assert.True(Until(() => Scene == "GameLoading"));
        // Only the slot of the bought prop holds an id, and the rest are -1. Starting the run uses
        // that prop up, so its count is back to 0.
        Assert.Equal(new[] { -1, -1, 15002 }, GlobalData.WarPropID);
        Assert.Equal(0, Player.PrewarProps.GetItemCount(15002));
        // The chosen pet sits in battle slot 1, and the empty slots read 0.
        Assert.Equal(new[] { 0, 50001, 0 }, PetManager.GetPetBattleTeam().Select(p => p.IndexId));
        NoExceptions();
    }

    [Fact]
    public void APropIsNotBoughtWithTooFewDiamonds()
    {
        OpenPreBattle();
        // 50 - 45 leaves 5 diamonds, below the prop's 10, so the diamond-shortage dialog opens and
        // nothing changes.
        Player.SetDiamond(-45);
        Click(Pad<Pad_Prewarprops>().items[2].btnBuy);
        Assert.Equal("钻石不足,是否购买？", Dialog);
        Assert.Equal((5, 0), (Player.diamond, Player.PrewarProps.GetItemCount(15002)));
        NoExceptions();
    }
}
