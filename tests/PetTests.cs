/*
 * Exercises the pet pad and the nest from the main menu by clicking their buttons, then checks
 * chips, food, diamonds, coins, levels and costume data. It also checks the models shown under
 * each pad's model parent. Several tests seed the saves before BootToMenu, through SaveData or
 * HatchedHero, and some restart on the same saves to prove that levels, teams and costumes
 * persist. Refused checks a shortage dialog and closes it, so the test can go on.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Jobs 20-21: pets (Pad_Pet, PetManager, petItem, Petselection) and the nest (Pad_Nest, Nest_ModelMove, EggModelControler).
public class PetTests : GameTest
{
    static CharacterInfos Hero(int i) => GameAttribute.gameAttribute.allCharacters[i];
    /// <summary>
    /// The child names under a parent, as instantiated models show them with their "(Clone)"
    /// suffix.
    /// </summary>
    static string[] Models(GameObject parent) => parent.transform.Cast<Transform>().Select(t => t.name).ToArray();

    Pad_Pet OpenPets()
    {
        Click(Pad_GameStart.Instance.HandBook.gameObject);
        // Opening a pad is followed by a short run of frames, 0.5 s here and 1.5 s for the nest.
        Run(0.5f);
        return Pad<Pad_Pet>();
    }
    Pad_Nest OpenNest()
    {
        Click(Pad_GameStart.Instance.InsectNest.gameObject);
        Run(1.5f);
        return Pad<Pad_Nest>();
    }
    void RestartToMenu()
    {
        RestartToTitle();
        Click(GameObject.Find("GameStartButton"));
        Assert.True(Until(() => GameStartScripts.isMoveOne));
    }
    // The confirm dialog a refusal opens, closed again by its cancel button.
    string Refused()
    {
        Pad_ConfirmDialog dialog = Pad<Pad_ConfirmDialog>();
        // Asserts that the dialog is open before reading it, and closed after cancel, so the next
        // click reaches the pad underneath.
        Assert.True(dialog.gameObject.activeSelf);
        string text = dialog.txt_content.text;
        Click(dialog.CancelBtn);
        Assert.False(dialog.gameObject.activeSelf);
        return text;
    }

    [Fact]
    public void PetsUnlockAndLevelUpForChipsAndKeepLevelsAndTeamAcrossARestart()
    {
        Start.Scenes.PassTutorial = true;
        BootToMenu();
        // 25 chips of type 60001 are added to spend on pet 50001.
        Player.MaterialProps.AddConsumablesData(60001, 25);
        Pad_Pet pad = OpenPets();
        Assert.False(Pad_GameStart.Instance.gameObject.activeSelf);
        petItem[] items = pad.ListParentTras.GetComponentsInChildren<petItem>();
        Assert.Equal(3, items.Length);
        Assert.True(items[0].SelectedImg.activeSelf);
        Assert.Equal(("蚂蚁", "25", "10"), (pad.Name.text, pad.ChipNum.text, pad.lockChipNum.text));
        Assert.Equal(new[] { "monster_mayi(Clone)" }, Models(pad.PetModelParent));

        // Unlocking costs 10 chips (25 to 15) and the next step 12 (15 to 3). The cost label then
        // shows 14 for level 3.
        Click(pad.LockBtn);                                   // unlock: 10 chips
        Assert.Equal(1, PetManager.GetPetLv(50001));
        Assert.True(items[0].UnlockTx.activeSelf);
        Click(pad.LockBtn);                                   // level 2: 12 chips
        Assert.Equal((2, 3), (PetManager.GetPetLv(50001), Player.MaterialProps.GetItemCount(60001)));
        // At level 2 each of this pet's two skills reads +6%.
        Assert.Equal(("攻击+6%", "血量+6%", "14"), (pad.Skilldescription1.text, pad.Skilldescription2.text, pad.lockChipNum.text));
        Assert.Contains(" 2<", items[0].Lv.text);

        Click(items[1].gameObject);                           // another pet, with one skill
        Run(0.1f);
        Assert.Equal(("小自", "金币+10%"), (pad.Name.text, pad.Skilldescription1.text));
        Assert.False(pad.Skilldescription2.transform.parent.gameObject.activeSelf);
        Assert.True(items[1].SelectedImg.activeSelf && !items[0].SelectedImg.activeSelf);
        Assert.Equal(new[] { "Boss_XiaoZi(Clone)" }, Models(pad.PetModelParent));
        Petselection card = Find(pad, "Petselections/Petselection0").GetComponent<Petselection>();
        Click(card.gameObject);
        // The selection card is expected to show the skill texts with the {0} placeholder
        // unfilled.
        Assert.Equal(("攻击+{0}%", "血量+{0}%"), (card.Skill_1.text, card.Skill_2.text));

        PetManager.SetPetBattleTeam(50001, 1);                // as the pre-battle pet choice saves it
        Click(Find(pad, "Btn_Close"));
        Assert.True(Pad_GameStart.Instance.gameObject.activeSelf && !pad.gameObject.activeSelf);

        RestartToTitle();
        Assert.Equal(2, PetManager.GetPetLv(50001));
        // After the restart, the team keeps pet 50001 at level 2 in slot 1, with (0, 0) in the
        // empty slots.
        Assert.Equal(new[] { (0, 0), (50001, 2), (0, 0) }, PetManager.GetPetBattleTeam().Select(p => (p.IndexId, p.Lv)));
        Assert.Equal(100, PetManager.GetPetBattleTeamByPos(1).pet_Growup01);
        NoExceptions();
    }

    [Fact]
    public void PetsRefuseWithoutEnoughChipsAndStopAtFullLevel()
    {
        Start.Scenes.PassTutorial = true;
        // Pet 50002 is saved at level 99 before boot.
        SaveData.SetInt("PetLv50002", 99);
        BootToMenu();
        Player.MaterialProps.AddConsumablesData(60001, 9);
        Pad_Pet pad = OpenPets();
        Click(pad.LockBtn);
        // 9 chips are short of the 10 needed to unlock, so the level stays 0 and the chips stay 9.
        Assert.Equal("碎片不足,是否购买？", Refused());
        Assert.Equal((0, 9), (PetManager.GetPetLv(50001), Player.MaterialProps.GetItemCount(60001)));

        Player.MaterialProps.AddConsumablesData(60002, 500);
        Click(pad.ListParentTras.GetChild(1).gameObject);
        Click(pad.LockBtn);
        // At level 99 the button takes no chips and the level stays.
        Assert.Equal((99, 500), (PetManager.GetPetLv(50002), Player.MaterialProps.GetItemCount(60002)));
        PetManager.SetPetLv(50002, 1);
        // SetPetLv does not lower a saved level: the test expects 99 to remain after setting 1.
        Assert.Equal(99, PetManager.GetPetLv(50002));
        NoExceptions();
    }

    [Fact]
    public void NestHatchesAnEggForFoodAndFeedsTheHeroUp()
    {
        Start.Scenes.PassTutorial = true;
        BootToMenu();
        Pad_Nest nest = OpenNest();
        Assert.Equal(new[] { "model_egg_general(Clone)" }, Models(nest._Modles));
        Assert.True(nest.hatch.activeSelf);
        // Food starts at 30, and hatching costs 10.
        Assert.Equal(("30", "10"), (nest.FeedingProps.text, nest.hatchnumb.text));

        Click(nest.Fuhua_Feed);
        // Hatching gives the hero level 1 and leaves 20 food. About 3 s later, the egg model is
        // replaced by the hero's.
        Assert.Equal((1, 20), (Hero(0).level, Player.food));
        Run(3.2f);                                            // the egg hatches into the hero
        Assert.Equal(new[] { "model_xiaohong(Clone)" }, Models(nest._Modles));
        Assert.True(nest.feed.activeSelf && !nest.hatch.activeSelf);
        Assert.Equal("15", nest.FeedNumb.text);

        Click(nest.feed);
        // Level 2 costs 15 food, leaving 5.
        Assert.Equal((2, 5), (Hero(0).level, Player.food));
        Run(1);                                               // the stats count up to the new level's
        // After 1 s the counted-up labels must match the hero's computed attack and max HP.
        Assert.Equal((Hero(0).GatActualAttack().ToString(), Hero(0).GetMaxHp().ToString()), (nest.m_attack.text, nest.m_hp.text));
        Assert.Equal("2", nest.m_level.text);

        RestartToMenu();
        nest = OpenNest();
        Assert.Equal(2, Hero(0).level);
        Assert.Equal(new[] { "model_xiaohong(Clone)" }, Models(nest._Modles));
        NoExceptions();
    }

    [Fact]
    public void NestHatchesAnEggByPurchaseOnlyOncePaid()
    {
        Start.Scenes.PassTutorial = true;
        BootToMenu();
        Pad_Nest nest = OpenNest();
        GameObject buy = Find(nest, "hatch/Btn_Uphatch");
        // Without a paying channel the purchase is not completed, so the level, the food and the
        // egg model stay as they were.
        Click(buy);                                           // the billing stand-in answers unpaid
        Run(3.5f);
        Assert.Equal((0, 30), (Hero(0).level, Player.food));
        Assert.Equal(new[] { "model_egg_general(Clone)" }, Models(nest._Modles));

        SDKManager.billing = new PaidBilling();
        Click(buy);
        // The paid purchase hatches without spending food, and the hero owns costume 0.
        Assert.Equal((1, 30), (Hero(0).level, Player.food));
        Run(3.5f);
        Assert.Equal(new[] { "model_xiaohong(Clone)" }, Models(nest._Modles));
        Assert.Equal(1, GlobalData.s_DressUpData[0][0]);
        NoExceptions();
    }

    // A hatched first hero wearing its default costume, as hatching leaves it.
    static void HatchedHero(int i = 0)
    {
        // The int is added before the string, so i = 1 gives the key "20002level".
        SaveData.SetInt(20001 + i + "level", 1);
        // Costume 0 is marked owned, and the other two are not.
        SaveData.SetIntArray("DressUpData" + i, new[] { 1, 0, 0 });
    }

    [Fact]
    public void NestCostumesUnlockByTheirWaysAndAreWorn()
    {
        Start.Scenes.PassTutorial = true;
        HatchedHero();
        HatchedHero(1);
        BootToMenu();
        // SetDiamond adds its argument: 50 + 50 = 100.
        Player.SetDiamond(50);                                // 100 diamonds
        Pad_Nest nest = OpenNest();
        Click(nest.Icon_1[1].gameObject);                     // a locked costume: its panel and preview
        // A locked costume shows the dress panel and its preview in place of the nest models.
        Assert.True(nest.Pan_Dress.activeSelf && !nest._Modles.activeSelf);
        Assert.Equal("     100钻石解锁", nest.Acquisitionmode1.text);
        Assert.True(nest.get_1.activeSelf && nest.get2.activeSelf);
        float turn = nest.dresmodle.transform.localEulerAngles.y;
        ExecuteEvents.Drag(Find(nest, "Pan_Dress/ModelMove"), new Vector2(500, 800), new Vector2(600, 800), 4);
        // A 100-pixel drag in 4 steps turns the preview by 37 degrees, checked to the whole
        // degree.
        Assert.Equal(turn - 37f, nest.dresmodle.transform.localEulerAngles.y, 0);

        Click(nest.get2);                                     // its second way: the shop
        Assert.True(Pad<Pad_Shop>().gameObject.activeSelf);
        Pad<Pad_Shop>().ShowPad(false);
        Click(nest.get_1);                                    // its first way: diamonds
        // The costume costs all 100 diamonds and is marked owned at [hero 0][costume 1].
        Assert.Equal((0, 1), (Player.diamond, GlobalData.s_DressUpData[0][1]));
        Run(1.5f);
        Assert.Equal(new[] { "model_xiaohong_2(Clone)" }, Models(nest._Modles));
        // Dress ids in these checks run 30101, 30102 for hero 0 and 30203 for hero 1's third
        // costume.
        Assert.Equal(("model_xiaohong_2", 1, 30102), (Hero(0).modelChangedName, Hero(0).modelChangedIndex, Hero(0).modelChangedDressID));

        Click(nest.Icon_1[0].gameObject);                     // an owned costume is worn at a tap
        Run(1.5f);
        Assert.Equal(new[] { "model_xiaohong(Clone)" }, Models(nest._Modles));
        Assert.Equal(30101, Hero(0).modelChangedDressID);
        // Costume 1 is worn again before the restart, so the restart must bring it back.
        Click(nest.Icon_1[1].gameObject);
        Run(1.5f);

        Click(nest.Icon_1[2].gameObject);                     // got on an adventure: to the pre-battle pad
        Assert.Equal("冒险中获得", nest.Acquisitionmode1.text);
        Assert.False(nest.get2.activeSelf || nest.get_2.activeSelf);
        // A costume got on an adventure leads to the pre-battle pad and hides the nest.
        Click(nest.get1);
        Assert.True(Pad<Pad_Prewarprops>().gameObject.activeSelf && !nest.gameObject.activeSelf);

        RestartToMenu();
        nest = OpenNest();
        Assert.Equal(new[] { "model_xiaohong_2(Clone)" }, Models(nest._Modles));
        Assert.True(nest.Icon_1[1].Find("Have").gameObject.activeSelf && nest.Icon_1[1].Find("Checkmark").gameObject.activeSelf);
        // The worn costume adds its attack, 10, to the hero's dress data.
        Assert.Equal(10, Hero(0).dress_data.attack);

        // SetCoin also adds, so this brings the coins to exactly 6000. The 5000 armour then leaves
        // 1000.
        Player.SetCoin(6000 - Player.coin);                   // the next hero's armour: 5,000 coins
        Click(Find(nest, "Btn_Right"));
        Run(1);
        Click(nest.Icon_1[2].gameObject);
        Assert.Equal("5,000金币解锁", nest.Acquisitionmode1.text);
        Click(nest.get_1);
        Assert.Equal((1000, 1), (Player.coin, GlobalData.s_DressUpData[1][2]));
        Run(1.5f);
        Assert.Equal(new[] { "model_xiaohuang_3(Clone)" }, Models(nest._Modles));
        Assert.Equal(30203, Hero(1).modelChangedDressID);
        NoExceptions();
    }

    [Fact]
    public void NestCostumeSecondWayChargesItsOwnPrice()
    {
        Start.Scenes.PassTutorial = true;
        HatchedHero(1);
        BootToMenu();
        Player.SetDiamond(50);                                // 100 diamonds
        FashionData armour = DataBase.Instance.GetFashionDatasByHeroID(20002)[2];
        (armour.getType02, armour.getID02) = (1, 109001);     // 5,000 coins, or else 100 diamonds
        Pad_Nest nest = OpenNest();
        Click(Find(nest, "Btn_Right"));
        Run(1);
        Click(nest.Icon_1[2].gameObject);
        Click(nest.get_2);
        // All 100 diamonds are spent, the 1000 coins are left alone, and the armour is owned.
        Assert.Equal((0, 1000, 1), (Player.diamond, Player.coin, GlobalData.s_DressUpData[1][2]));
        NoExceptions();
    }

    [Fact]
    public void NestRefusesWithoutEnoughFoodDiamondsOrCoins()
    {
        Start.Scenes.PassTutorial = true;
        HatchedHero(1);
        BootToMenu();
        // 30 - 25 leaves 5 food, below the 10 hatching needs.
        Player.SetFood(-25);                                  // 5 food
        Pad_Nest nest = OpenNest();
        Click(nest.Fuhua_Feed);                               // hatching takes 10
        Assert.Equal("烤肠不足,是否购买？", Refused());
        Assert.Equal((0, 5), (Hero(0).level, Player.food));
        // Adding 5 gives exactly 10. Hatching spends it all, so the level 2 feed at 15 is refused
        // with 0 food.
        Player.SetFood(5);
        Click(nest.Fuhua_Feed);
        Run(3.2f);
        Click(nest.feed);                                     // level 2 takes 15
        Assert.Equal("烤肠不足,是否购买？", Refused());
        Assert.Equal((1, 0), (Hero(0).level, Player.food));

        Click(nest.Icon_1[1].gameObject);                     // 100 diamonds of 50
        Click(nest.get_1);
        Assert.Equal("钻石不足,是否购买？", Refused());
        // The diamond refusal leaves the 50 diamonds and the costume flag untouched.
        Assert.Equal((50, 0), (Player.diamond, GlobalData.s_DressUpData[0][1]));
        // The dress panel is closed so that the training button can be reached.
        Click(Find(nest, "Pan_Dress/Btn_CloseDress"));

        // The TraningNo flag is set before training is tapped.
        SaveData.SetBool("TraningNo", true);                  // training takes more than its 1000 coins
        Click(nest.Xunlian.gameObject);
        Assert.Equal("金币不足,是否购买？", Refused());
        Assert.Equal(1000, Player.coin);

        Click(Find(nest, "Btn_Right"));                       // 5,000 coins of 1,000 for the next hero's armour
        Run(1);
        Click(nest.Icon_1[2].gameObject);
        // 1000 coins are short of the armour's 5000, so nothing is spent and the costume stays
        // unowned.
        Click(nest.get_1);
        Assert.Equal("金币不足,是否购买？", Refused());
        Assert.Equal((1000, 0), (Player.coin, GlobalData.s_DressUpData[1][2]));
        NoExceptions();
    }
}
