/*
 * One pre-battle item row that shows icon, name, description, owned count and price, lets the
 * player select the item for the next run, and buys one unit with coins or diamonds. A successful
 * purchase deducts the price and adds one unit to the pre-battle inventory. It then refreshes the
 * shop currency display and re-runs Init so the count and balances update, and plays a sound and a
 * particle burst. Selection goes to the Pad_Prewarprops pad, which is looked up in Init, so Init
 * must run before ItemChoose.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏开始界面道具item
/// </summary>
public class PreItem : PadBase
{
    /// <summary> 道具icon </summary>
    public Image itemIcon;

    /// <summary> 选中 </summary>
    public Image itemChoose;

    /// <summary> 道具名称 </summary>
    public Text itemName;

    /// <summary> 道具描述 </summary>
    public Text itemDesc;

    /// <summary> 道具数量 </summary>
    public Text itemNumb;

    /// <summary> 消耗材料图标 </summary>
    public Image ConIcon;

    /// <summary> 价格 </summary>
    public Text price;

    /// <summary> 购买 </summary>
    public GameObject btnBuy;

    /// <summary> 是否选中</summary>
    public bool isChoose;

    public GameObject AddSpecial;

    /// <summary>
    /// A value of 1 pays with coins and 2 with diamonds; Buy does nothing for any other value.
    /// </summary>
    private int consumeType;

    private int haveCoin;

    private int haveDiamo;

    private int numb;

    private ShopData shopData;

    private Pad_Prewarprops prePad;

    /// <summary>
    /// Hides the purchase effect each time the row is enabled; Buy turns it back on.
    /// </summary>
    protected override void OnEnable()
    {
        AddSpecial.SetActive(false);
    }

    public void Init(int commodity_IndexID)
    {
        // The shop entry is cached on the first call; later calls only refresh the count and
        // balances, even when given another index.
        if (shopData == null)
        {
            shopData = DataBase.Instance.GetShopDataByIndex(commodity_IndexID);
        }

        numb = PlayerData.GetInstance().PrewarProps.GetItemCount(commodity_IndexID);
        haveCoin = PlayerData.GetInstance().coin;
        haveDiamo = PlayerData.GetInstance().diamond;

        // 图片加载
        SetImageSprite(itemIcon, shopData.commodity_Icon);
        SetImageSprite(ConIcon, shopData.consume_typeIcon);
        itemChoose.gameObject.SetActive(isChoose);
        itemName.text = shopData.commodity_Name;
        itemDesc.text = shopData.commodity_Des;
        itemNumb.text = numb.ToString();
        consumeType = shopData.consume_type;
        price.text = MyMath.ThousandsFormat(shopData.Actual_numb);
        prePad = UIManager.Instance.GetPad("Pad_Prewarprops") as Pad_Prewarprops;
    }

    /// <summary>
    /// 道具选择
    /// </summary>
    public void ItemChoose()
    {
        // With at least one owned, the item joins the selection. With none, the player is told to
        // buy first and the item is also removed from the selection.
        if (numb > 0)
        {
            prePad.AddUseIDToList(shopData.commodity_IndexID);
        }
        else
        {
            Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
            string txt = "您还没有该物品，请先购买！";
            dialog.ShowConfirmAndCancel(string.Empty, txt, "确定", SureFeed, "取消", CancelFeed);
            prePad.RemoveUseIDFromList(shopData.commodity_IndexID);
        }
    }

    private void SureFeed()
    {
    }

    private void CancelFeed()
    {
    }

    /// <summary>
    /// 购买
    /// </summary>
    public void Buy()
    {
        if (consumeType == 1)
        {
            // The balance is read fresh from PlayerData rather than from the cached haveCoin, so
            // it reflects changes made since Init.
            if (PlayerData.GetInstance().coin >= shopData.Actual_numb)
            {
                // SetCoin takes a signed change, so the price is passed negated; the same negative
                // amount is logged as a coin event.
                PlayerData.GetInstance().SetCoin(-shopData.Actual_numb);
                TalkingDataManager.Instance.OnEvent(ItemType.coin, -shopData.Actual_numb, -1, "金币购买战前道具");
                PlayerData.GetInstance().PrewarProps.AddConsumablesData(shopData.commodity_IndexID, 1);

                Pad_Buy buy = UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy;
                buy.ShowGold();
                // Re-running Init refreshes the owned count on screen and the cached balances.
                Init(shopData.commodity_IndexID);
                AudioManager.Instance.SoundPlay("sound_item_get");
                AddSpecial.SetActive(true);
                AddSpecial.GetComponent<ParticleSystem>().Play();
                // Moves the effect to a fixed local position over 0.1 s; the completion callback
                // is empty.
                AddSpecial.transform.DOLocalMove(new Vector3(-324, 50, 0), 0.1f).OnComplete(() =>
                {
                });
            }
            else
            {
                Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;

                var lastShopBuyData = DataBase.Instance.GetShopDataByItemType(5);
                var cur_data = lastShopBuyData[lastShopBuyData.Length - 1];
                string txt = "不足,是否购买？";
                // Coin-shortage prompt, with coin as the currency type and an amount of 0.
                dialog.ShowConfirmAndCancel(ItemType.coin, 0, "金币不足", txt, "确定", Surecoin, "取消", CancelFeed);
            }
        }
        else if (consumeType == 2)
        {
            if (PlayerData.GetInstance().diamond >= shopData.Actual_numb)
            {
                // Diamond branch, mirroring the coin path: signed deduction, event log, one unit
                // added, then refresh.
                PlayerData.GetInstance().SetDiamond(-shopData.Actual_numb);
                TalkingDataManager.Instance.OnEvent(ItemType.diamond, -shopData.Actual_numb, -1, "钻石购买战前道具");
                PlayerData.GetInstance().PrewarProps.AddConsumablesData(shopData.commodity_IndexID, 1);
                Pad_Buy buy = UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy;
                buy.ShowGold();
                Init(shopData.commodity_IndexID);
                AudioManager.Instance.SoundPlay("sound_item_get");
                AddSpecial.SetActive(true);
                AddSpecial.GetComponent<ParticleSystem>().Play();
                AddSpecial.transform.DOLocalMove(new Vector3(-324, 50, 0), 0.1f).OnComplete(() =>
                {
                });
            }
            else
            {
                Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;

                var lastShopBuyData = DataBase.Instance.GetShopDataByItemType(3);
                var cur_data = lastShopBuyData[lastShopBuyData.Length - 1];
                string txt = "不足,是否购买？";
                dialog.ShowConfirmAndCancel(ItemType.diamond, 0, "钻石不足", txt, "确定", diamond, "取消", CancelFeed);
            }
        }
    }

    private void Surecoin()
    {
      
    }

    private void diamond()
    {
      
    }
}
