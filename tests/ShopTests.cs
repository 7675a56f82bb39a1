/*
 * Tests the shop pad and the gift-pack pad by clicking their buttons from the main menu and
 * checking the player's coins, food, diamonds and stamina after each purchase. The figures are
 * deltas from the values a fresh boot gives: 1,000 coins, 30 food and 50 diamonds. OpenShop must
 * run after the menu is up, because it clicks the menu's shop button. DialogText reads the confirm
 * dialog that every purchase result goes through.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 18-19: the shop, gift packs.
public class ShopTests : GameTest
{

    /// <summary>
    /// Waits until the game has logged a line starting with "package_index", so the server reply
    /// that chooses the gift pack is in before any pad is opened.
    /// </summary>
    void MenuWithPackageIndex()
    {
        BootToMenu();
        Assert.True(Until(() => Logs.Any(l => l.StartsWith("package_index"))));
    }
    Pad_Shop OpenShop()
    {
        Click(Pad_GameStart.Instance.Shop.gameObject);
        Pad_Shop shop = Pad<Pad_Shop>();
        Assert.True(shop.IsShow());
        return shop;
    }
    /// <summary>
    /// Yields null whenever the confirm dialog is hidden, so Assert.Null on it means the dialog was
    /// closed.
    /// </summary>
    static string DialogText => Pad<Pad_ConfirmDialog>().IsShow() ? Pad<Pad_ConfirmDialog>().txt_content.text : null;

    [Fact]
    public void ShopTabsSellGoodsForCoinsAndDiamondsAndTheGoodsFlyToTheBar()
    {
        BootToMenu();
        Pad_Shop shop = OpenShop();
        // Expects 2 coin goods, 4 diamond goods, 2 money goods and 2 packs, one list per tab, with
        // the first tab shown on opening.
        Assert.Equal((2, 4, 2, 2), (shop.items.Count, shop.Dimaons.Count, shop.RMB.Count, shop.Packages.Count));
        Assert.True(shop.m_ShopList[0].gameObject.activeSelf);
        Assert.Equal(("10根烤肠", "1,000"), (shop.items[0].ShopName.text, shop.items[0].needNumb.text));

        Click(shop.items[0].btnBuy);                    // 10 food for 1,000 coins
        // Coins go from 1,000 to 0 and food from 30 to 40.
        Assert.Equal((0, 40), (Player.coin, Player.food));
        Assert.Equal("购买成功！", DialogText);
        Assert.Equal("0", Pad<Pad_Buy>().Gold.text);
        // The bought item spawns a flying icon under the goods' row that shows the amount
        // received.
        Pad_AcquiredItem flying = shop.items[0].GetComponentInChildren<Pad_AcquiredItem>();
        Assert.Equal("10", flying.transform.Find("Num").GetComponent<UnityEngine.UI.Text>().text);
        Run(0.6f);
        // A destroyed Unity object compares false, so this checks that the icon removed itself
        // within 0.6 s.
        Assert.False(flying);
        Click(Pad<Pad_ConfirmDialog>().SureBtn);
        Assert.Null(DialogText);

        Click(shop.m_buttonObj[1]);
        Assert.True(shop.m_ShopList[1].gameObject.activeSelf);
        Assert.False(shop.m_ShopList[0].gameObject.activeSelf);
        Click(shop.Dimaons[0].btnBuy);                  // 1,000 coins for 10 diamonds
        // Coins go from 0 to 1,000 and diamonds from 50 to 40; the purchase is also recorded for
        // TalkingDataGA.
        Assert.Equal((1000, 40), (Player.coin, Player.diamond));
        Assert.Equal("Item.OnPurchase 钻石买金币 1 10", TalkingDataGA.Records.Last(r => r.StartsWith("Item.OnPurchase")));

        Click(Find(shop, "QuitButton"));
        Assert.False(shop.IsShow());
        NoExceptions();
    }

    [Fact]
    public void ShortageOverflowAndAnUnpaidChargeAreRefused()
    {
        Servers.Location.Province = "火星";             // no gift pack is offered in its place
        MenuWithPackageIndex();
        Pad_Shop shop = OpenShop();

        // Too few coins: the dialog asks, and its confirm turns to the tab that sells coins.
        Player.SetCoin(-Player.coin + 999);
        // SetCoin adds its argument, so the line above leaves exactly 999, one short of the 1,000
        // price.
        Click(shop.items[0].btnBuy);
        Assert.Equal("金币不足,是否购买？", DialogText);
        // A refused purchase changes nothing: coins stay at 999 and food at 30.
        Assert.Equal((999, 30), (Player.coin, Player.food));
        Click(Pad<Pad_ConfirmDialog>().SureBtn);
        Assert.True(shop.m_ShopList[1].gameObject.activeSelf);
        Assert.Null(DialogText);

        // A store that would pass its cap.
        Player.SetPhysicalStrength(998 - Player.physical_strength);
        Click(shop.m_buttonObj[0]);
        Player.SetCoin(5000);
        // SetCoin(5000) added to 999 gives 5,999 coins, and stamina is set to 998, so 5 more would
        // reach 1,003, past the cap.
        Click(shop.items[1].btnBuy);                    // 5 stamina
        Assert.Equal("购买后，物品数量将超出上限,无法继续购买！", DialogText);
        Assert.Equal((5999, 998), (Player.coin, Player.physical_strength));
        Click(Pad<Pad_ConfirmDialog>().SureBtn);

        // Money goes to the channel, which answers unpaid: nothing is given.
        Click(shop.m_buttonObj[2]);
        // Uses the default billing, which answers unpaid, so no dialog shows and diamonds stay at
        // 50.
        Click(shop.RMB[0].btnBuy);                      // 60 diamonds for 6 yuan
        Assert.Null(DialogText);
        Assert.Equal(50, Player.diamond);

        // The refused payments leave the next one free to go through.
        Click(shop.m_buttonObj[0]);
        Click(shop.items[0].btnBuy);
        // 5,999 − 1,000 = 4,999 coins and 30 + 10 = 40 food.
        Assert.Equal((4999, 40), (Player.coin, Player.food));
        NoExceptions();
    }

    [Fact]
    public void GiftPackPadShowsTheIndexsPacksAndAOnceOnlyPackIsSoldOnce()
    {
        // With PaidBilling, charges in real money succeed and their goods are granted.
        SDKManager.billing = new PaidBilling();
        MenuWithPackageIndex();                         // Beijing: package index 0
        Click(Pad_GameStart.Instance.btn_Package.gameObject);
        Pad_Package pad = Pad<Pad_Package>();
        Assert.True(pad.IsShow());
        // The pad opens on the first pack of index 0, with its current and crossed-out prices read
        // from the buttons' labels.
        Assert.Equal(("补给礼包", "6元", "原价12元"), (pad.title.text, Price(pad.btn_PriceNow), Price(pad.btn_PriceOld)));
        Assert.True(pad.textList0[0].transform.parent.gameObject.activeSelf);
        Assert.False(pad.textList1[0].transform.parent.gameObject.activeSelf);
        Assert.True(pad.package0.gameObject.activeSelf);
        Assert.Equal("X5000", pad.package0.GetComponentsInChildren<ItemTemplate>()[0].txt_itemNumb.text);

        Click(pad.btn_RightArrow.gameObject);
        Assert.Equal("新手礼包", pad.title.text);
        Click(pad.btn_PriceNow.gameObject);             // 60 diamonds
        // 50 + 60 = 110 diamonds; a successful pack purchase closes the pack pad.
        Assert.Equal(110, Player.diamond);
        Assert.Equal("购买成功！", DialogText);
        Assert.False(pad.IsShow());
        Click(Pad<Pad_ConfirmDialog>().SureBtn);

        // The shop's pack tab: a once-only pack is saved as bought and leaves the list.
        Pad_Shop shop = OpenShop();
        Click(shop.m_buttonObj[3]);
        Packageshop once = shop.Packages.Single(p => p.shopData.commodity_IndexID == 102002);
        Click(Find(once, "BuyButton"));
        // 110 + 200 = 310 diamonds, and the pack's id is stored under "Package" + id with the
        // value 1.
        Assert.Equal(310, Player.diamond);
        Assert.Equal(1, SaveData.GetInt("Package102002"));
        Run(0.1f);
        // The bought row destroys itself within 0.1 s, leaving only pack 102001.
        Assert.False(once);
        Assert.Equal(new[] { 102001 }, shop.Packages.Select(p => p.shopData.commodity_IndexID));

        // The saved flag keeps pack 102002 out of the list after a restart.
        RestartToTitle();
        Click(GameObject.Find("GameStartButton"));
        Assert.True(Until(() => GameStartScripts.isMoveOne));
        Assert.Equal(new[] { 102001 }, OpenShop().Packages.Select(p => p.shopData.commodity_IndexID));
        NoExceptions();
    }

    /// <summary>
    /// Reads the label of the first Text under the button.
    /// </summary>
    static string Price(UnityEngine.UI.Button b) => b.GetComponentInChildren<UnityEngine.UI.Text>().text;

    [Fact]
    public void BuySausageGivesFiftyDiamondsOnOkAndNothingOnBack()
    {
        BootToMenu();
        Pad_BuySausage pad = Pad<Pad_BuySausage>();
        pad.ShowPad(true);
        Run(0.1f);
        Click(Find(pad, "BackButton"));
        Assert.False(pad.IsShow());
        // Back closes the pad without a reward: diamonds stay at the starting 50.
        Assert.Equal(50, Player.diamond);

        pad.ShowPad(true);
        Click(Find(pad, "OKButton"));
        Assert.False(pad.IsShow());
        // OK grants 50 diamonds: 50 + 50 = 100.
        Assert.Equal(100, Player.diamond);
        NoExceptions();
    }
}
