/*
 * Runs shop purchases through one lazily created instance. StartPay looks up a ShopData entry and
 * rejects it if a granted item would pass its cap. It then charges coins or diamonds, grants free
 * entries at once, or hands channel purchases to the SDK. Every success path ends in paySuccess,
 * which grants the entry's item slots through addItem and then settles duplicate outfits in
 * checkFashionRefunds. The shared isPaying flag lets only one purchase run at a time; paySuccess,
 * payFail and payCancel each clear it along with the stored Callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IpaManager
{
    private static IpaManager _instance = null;
    /// <summary>
    /// Builds the instance on first read, so its purchase state lasts for the rest of the session.
    /// </summary>
    public static IpaManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IpaManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Rebuilt at the start of each StartPay call, before any checks, so it changes even when the
    /// purchase is then rejected; GetOrderId returns the latest value.
    /// </summary>
    private string orderId = string.Empty;
    /// <summary>
    /// Read by StartPay for coin and diamond entries; each of its branches charges Actual_numb.
    /// </summary>
    public bool discount = false;
    /// <summary>
    /// Outfits granted while already owned are queued here by addItem, then paid out and cleared by
    /// checkFashionRefunds at the end of paySuccess.
    /// </summary>
    private List<FashionData> FashionRefunds = new List<FashionData>();
    /// <summary>
    /// While true, StartPay returns at once without calling its callback.
    /// </summary>
    private bool isPaying = false;
    /// <summary>
    /// Kept only for channel purchases (consume_type 3), together with payIndex, so both survive
    /// until the channel result arrives; each finishing method clears Callback.
    /// </summary>
    public Action<PayResult, ItemType> Callback;
    public int payIndex;

    public void StartPay(int index, Action<PayResult, ItemType> callback)
    {
        if (isPaying == true)
        {
            return;
        }
        isPaying = true;

        orderId = SDKManager.Instance.GetChannelId() + GlobalTime.Instance.GetLoacalSecond();
        ShopData sd = DataBase.Instance.GetShopDataByIndex(index);
        // An owned outfit is let through because addItem turns the duplicate into a diamond
        // refund; any other capped type stops the purchase. Example: with 9999990 coins, an entry
        // granting 20 coins totals 10000010, over 9999999, so the callback gets kPayItemOverflow
        // with ItemType.coin.
        if (CheckItemOverflow_ByIndex(index) != ItemType.none && CheckItemOverflow_ByIndex(index) != ItemType.Fashion)
        {
            isPaying = false;
            callback(PayResult.kPayItemOverflow, CheckItemOverflow_ByIndex(index));
            return;
        }
        TalkingDataManager.Instance.startPay(sd);
        switch (sd.consume_type)
        {
            // Free entries are granted at once with no balance check.
            case 0:
                paySuccess(index, callback);
                break;
            // The balance is checked before SetCoin(-Actual_numb), so it can't go negative; on a
            // shortfall the callback gets kPayNotEnoughCurrency, the flag is cleared and nothing
            // is granted.
            case 1:
                if (discount)
                {
                    if (sd.Need_numb != 0)
                    {
                        if (PlayerData.GetInstance().coin >= sd.Actual_numb)
                        {
                            PlayerData.GetInstance().SetCoin(-sd.Actual_numb);
                            TalkingDataManager.Instance.OnEvent(ItemType.coin, -sd.Actual_numb, sd.commodity_type, null);
                            paySuccess(index, callback);
                        }
                        else
                        {
                            callback(PayResult.kPayNotEnoughCurrency, ItemType.coin);
                            isPaying = false;
                        }
                    }
                    else
                    {
                        if (PlayerData.GetInstance().coin >= sd.Actual_numb)
                        {
                            PlayerData.GetInstance().SetCoin(-sd.Actual_numb);
                            TalkingDataManager.Instance.OnEvent(ItemType.coin, -sd.Actual_numb, sd.commodity_type, null);
                            paySuccess(index, callback);
                        }
                        else
                        {
                            callback(PayResult.kPayNotEnoughCurrency, ItemType.coin);
                            isPaying = false;
                        }
                    }
                }
                else
                {
                    if (PlayerData.GetInstance().coin >= sd.Actual_numb)
                    {
                        PlayerData.GetInstance().SetCoin(-sd.Actual_numb);
                        TalkingDataManager.Instance.OnEvent(ItemType.coin, -sd.Actual_numb, sd.commodity_type, null);
                        paySuccess(index, callback);
                    }
                    else
                    {
                        callback(PayResult.kPayNotEnoughCurrency, ItemType.coin);
                        isPaying = false;
                    }
                }

                break;
            // Same flow as coins, against the diamond balance.
            case 2:
                if (discount)
                {
                    if (sd.Need_numb != 0)
                    {
                        if (PlayerData.GetInstance().diamond >= sd.Actual_numb)
                        {
                            PlayerData.GetInstance().SetDiamond(-sd.Actual_numb);
                            TalkingDataManager.Instance.OnEvent(ItemType.diamond, -sd.Actual_numb, sd.commodity_type, null);
                            paySuccess(index, callback);
                        }
                        else
                        {
                            callback(PayResult.kPayNotEnoughCurrency, ItemType.diamond);
                            isPaying = false;
                        }
                    }
                    else
                    {
                        if (PlayerData.GetInstance().diamond >= sd.Actual_numb)
                        {
                            PlayerData.GetInstance().SetDiamond(-sd.Actual_numb);
                            TalkingDataManager.Instance.OnEvent(ItemType.diamond, -sd.Actual_numb, sd.commodity_type, null);
                            paySuccess(index, callback);
                        }
                        else
                        {
                            callback(PayResult.kPayNotEnoughCurrency, ItemType.diamond);
                            isPaying = false;
                        }
                    }
                }
                else
                {
                    if (PlayerData.GetInstance().diamond >= sd.Actual_numb)
                    {
                        PlayerData.GetInstance().SetDiamond(-sd.Actual_numb);
                        TalkingDataManager.Instance.OnEvent(ItemType.diamond, -sd.Actual_numb, sd.commodity_type, null);
                        paySuccess(index, callback);
                    }
                    else
                    {
                        callback(PayResult.kPayNotEnoughCurrency, ItemType.diamond);
                        isPaying = false;
                    }
                }

                break;
            // isPaying stays set here, so later StartPay calls are ignored until paySuccess,
            // payFail or payCancel closes the purchase.
            case 3:
                Callback = callback;
                payIndex = index;
                SDKManager.Instance.StartChannelPay(sd);
                break;
        }
    }

    /// <summary>
    /// Grants each slot whose type is non-zero, in slot order, then settles refunds so one dialog
    /// covers every duplicate in the purchase. With a null callback only the state is reset.
    /// </summary>
    public void paySuccess(int index, Action<PayResult, ItemType> callback = null)
    {
        index = checkPackage(index);
        ShopData sd = DataBase.Instance.GetShopDataByIndex(index);
        if (sd.Prop_type01 != 0)
            addItem(sd.Prop_type01, sd.Prop_numb01, sd.Prop_ID01, sd.commodity_type);

        if (sd.Prop_type02 != 0)
            addItem(sd.Prop_type02, sd.Prop_numb02, sd.Prop_ID02, sd.commodity_type);

        if (sd.Prop_type03 != 0)
            addItem(sd.Prop_type03, sd.Prop_numb03, sd.Prop_ID03, sd.commodity_type);

        if (sd.Prop_type04 != 0)
            addItem(sd.Prop_type04, sd.Prop_numb04, sd.Prop_ID04, sd.commodity_type);

        if (sd.Prop_type05 != 0)
            addItem(sd.Prop_type05, sd.Prop_numb05, sd.Prop_ID05, sd.commodity_type);

        checkFashionRefunds();

        if (callback != null)
            callback(PayResult.kPaySuccess, ItemType.none);
        Callback = null;
        isPaying = false;
    }

    /// <summary>
    /// Unlike paySuccess, the callback is called without a null check, so it must be supplied;
    /// nothing is granted or charged back.
    /// </summary>
    public void payFail(Action<PayResult, ItemType> callback)
    {
        callback(PayResult.kPayFail, ItemType.none);
        Callback = null;
        isPaying = false;
    }

    /// <summary>
    /// Same reset as payFail, reporting kPayCancel; the callback must also be non-null.
    /// </summary>
    public void payCancel(Action<PayResult, ItemType> callback)
    {
        callback(PayResult.kPayCancel, ItemType.none);
        Callback = null;
        isPaying = false;
    }

    public string GetOrderId()
    {
        return orderId;
    }

    /// <summary>
    /// Applies one granted slot; count goes to the setters as a positive delta, and coin and
    /// diamond gains are also reported to TalkingDataManager.
    /// </summary>
    private void addItem(int type, int count, int Prop_ID, int commodity_type)
    {
        // 道具类型：0默认，1铜币，2钻石，3体力道具，4耐久道具，5时装，6碎片道具，7战前道具，8角色
        switch (type)
        {
            case 0:
                break;
            case 1:
                PlayerData.GetInstance().SetCoin(count);
                TalkingDataManager.Instance.OnEvent(ItemType.coin, count, commodity_type, null);
                break;
            case 2:
                PlayerData.GetInstance().SetDiamond(count);
                TalkingDataManager.Instance.OnEvent(ItemType.diamond, count, commodity_type, null);
                break;
            case 3:
                PlayerData.GetInstance().SetPhysicalStrength(count);
                break;
            case 4:
                PlayerData.GetInstance().SetFood(count);
                break;
            // roleID minus 20001 picks the row in s_DressUpData and index minus 1 the column;
            // roleID 20003 with index 2 reads s_DressUpData[2][1]. A 1 there means already owned,
            // so the outfit is queued for refund instead.
            case 5:
                FashionData fashionItem = DataBase.Instance.GetFashionDataByDressIndex(Prop_ID);
                int id = fashionItem.roleID - 20001;
                if (GlobalData.s_DressUpData[id][fashionItem.index - 1] == 1)
                {
                    FashionRefunds.Add(fashionItem);
                }
                else
                {
                    AchievementManager.SetAchiProgress(120401, 1);
                    GlobalData.SetDressUpData(id, fashionItem.index - 1, 1);
                    if (GameManager.Instance.uiManager)
                    {
                        Pad_GameStart.Instance.SetAchiRedPoint();
                    }
                }
                break;
            case 6:
                PlayerData.GetInstance().MaterialProps.AddConsumablesData(Prop_ID, count);
                break;
            case 7:
                PlayerData.GetInstance().PrewarProps.AddConsumablesData(Prop_ID, 1);
                break;
            // Unlocks only a character at level 0: sets it to 1, saves it and marks its first
            // dress-up column owned. An unlocked character gets nothing and no refund.
            case 8:
                CharacterInfos ci = GameAttribute.gameAttribute.allCharacters[Prop_ID - 20001];
                if (ci.level == 0)
                {
                    ci.level += 1;
                    ci.SaveCharacterInfos();
                    GlobalData.SetDressUpData(Prop_ID - 20001, 0, 1);
                }
                break;
        }
    }

    /// <summary>
    /// Sums one refund per queued outfit, shows the total, credits that many diamonds and empties
    /// the queue so duplicates aren't paid twice. GetType01 other than 1 refunds Prop_numb01 of
    /// shop entry 118001; otherwise half the Actual_numb of the entry at getID01, by integer
    /// division, so 25 gives 12.
    /// </summary>
    private void checkFashionRefunds()
    {
        if (FashionRefunds.Count != 0)
        {
            int refundAll = 0;
            foreach (var item in FashionRefunds)
            {
                if (item.GetType01 != 1)
                {
                    ShopData sd = DataBase.Instance.GetShopDataByIndex(118001);
                    refundAll += sd.Prop_numb01;
                }
                else if (item.GetType01 == 1)
                {
                    ShopData sd = DataBase.Instance.GetShopDataByIndex(item.getID01);
                    refundAll += sd.Actual_numb / 2;
                }
            }

            Pad_ConfirmDialog cd = null;
            // The dialog goes under the UI manager's object when that exists and has a
            // Pad_ConfirmDialog pad; otherwise under the parent of Pad_GamePlay's transform.
            if (GameManager.Instance.uiManager && GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") != null)
                cd = LoadTools.CreateUIPrefab("UIPrefabs/Pad_ConfirmDialog", Vector2.zero, GameManager.Instance.uiManager.gameObject).GetComponent<Pad_ConfirmDialog>();
            else
                cd = LoadTools.CreateUIPrefab("UIPrefabs/Pad_ConfirmDialog", Vector2.zero, Pad_GamePlay.Instance.transform.parent.gameObject).GetComponent<Pad_ConfirmDialog>();

            ShopData s = DataBase.Instance.GetShopDataByIndex(118001);
            // The commodity_Name of entry 118001 serves as the format string, with the refund
            // total as its first argument.
            string str = string.Format(s.commodity_Name, refundAll);
            cd.ShowConfirm("提示", str, "确定", null);

            PlayerData.GetInstance().SetDiamond(refundAll);

            FashionRefunds.Clear();
        }
    }

    private int checkPackage(int index)
    {
        int id = 0;
        switch (index)
        {
            default:
                id = index;
                break;
        }
        return id;
    }

    /// <summary>
    /// Checks the five slots in order and returns the first capped type, or ItemType.none; it only
    /// reads state.
    /// </summary>
    public ItemType CheckItemOverflow_ByIndex(int index)
    {
        ShopData sd = DataBase.Instance.GetShopDataByIndex(index);
        if (sd.Prop_type01 != 0)
        {
            ItemType itemtype = checkItemOverflow(sd.Prop_type01, sd.Prop_numb01, sd.Prop_ID01);
            if (itemtype != ItemType.none)
                return itemtype;
        }

        if (sd.Prop_type02 != 0)
        {
            ItemType itemtype = checkItemOverflow(sd.Prop_type02, sd.Prop_numb02, sd.Prop_ID02);
            if (itemtype != ItemType.none)
                return itemtype;
        }

        if (sd.Prop_type03 != 0)
        {
            ItemType itemtype = checkItemOverflow(sd.Prop_type03, sd.Prop_numb03, sd.Prop_ID03);
            if (itemtype != ItemType.none)
                return itemtype;
        }

        if (sd.Prop_type04 != 0)
        {
            ItemType itemtype = checkItemOverflow(sd.Prop_type04, sd.Prop_numb04, sd.Prop_ID04);
            if (itemtype != ItemType.none)
                return itemtype;
        }

        if (sd.Prop_type05 != 0)
        {
            ItemType itemtype = checkItemOverflow(sd.Prop_type05, sd.Prop_numb05, sd.Prop_ID05);
            if (itemtype != ItemType.none)
                return itemtype;
        }

        return ItemType.none;
    }

    /// <summary>
    /// Caps are 9999999 for coins, diamonds, food and material items, and 999 for physical strength
    /// and pre-battle items; reaching a cap exactly is allowed. Owned outfits return
    /// ItemType.Fashion via the same lookup as addItem. Types 0 and 8 and any unlisted type never
    /// overflow.
    /// </summary>
    public ItemType checkItemOverflow(int type, int count, int Prop_ID)
    {
        switch (type)
        {
            case 0:
                break;
            case 1:
                if (PlayerData.GetInstance().coin + count > 9999999)
                    return ItemType.coin;
                break;
            case 2:
                if (PlayerData.GetInstance().diamond + count > 9999999)
                    return ItemType.diamond;
                break;
            case 3:
                if (PlayerData.GetInstance().physical_strength + count > 999)
                    return ItemType.physical_strength;
                break;
            case 4:
                if (PlayerData.GetInstance().food + count > 9999999)
                    return ItemType.food;
                break;
            case 5:
                FashionData fashionItem = DataBase.Instance.GetFashionDataByDressIndex(Prop_ID);
                int id = fashionItem.roleID - 20001;
                if (GlobalData.s_DressUpData[id][fashionItem.index - 1] == 1)
                    return ItemType.Fashion;
                break;
            case 6:
                if (PlayerData.GetInstance().MaterialProps.GetItemCount(Prop_ID) + count > 9999999)
                    return ItemType.Chip;
                break;
            case 7:
                if (PlayerData.GetInstance().PrewarProps.GetItemCount(Prop_ID) + count > 999)
                    return ItemType.zhanqiandaoju;
                break;
        }
        return ItemType.none;
    }
}
