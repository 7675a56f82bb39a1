/*
 * Shows the player's coin, diamond and physical_strength totals with thousands formatting, and
 * raises a confirmation dialog with a fixed message when a purchase would go over an item limit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FyberPlugin;

public class Pad_Buy : PadBase
{
    public Text Gold;
    public Text Diamonds;
    public Text Hp;
    public Text text;

    public void ShowGold() {//显示资源个数
        // Each text field is optional; any field not assigned is skipped.
        if (Gold)
        {
            Gold.text = MyMath.ThousandsFormat(PlayerData.GetInstance().coin);
        }

        if (Diamonds)
        {
            Diamonds.text = MyMath.ThousandsFormat(PlayerData.GetInstance().diamond);
        }

        if (Hp)
        {
            Hp.text = MyMath.ThousandsFormat(PlayerData.GetInstance().physical_strength);
        }
        
    }





    private void Beyondlimit()
    {
        Pad_ConfirmDialog confirm = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
        ShopData[] datas = DataBase.Instance.GetShopDataByItemType(3);
        ShopData data = datas[datas.Length - 1];
        string desc = "购买后，物品数量将超出上限，无法继续购买！";
        // The dialog's confirm callback is the empty diamond method, so confirming runs no further
        // action from this class.
        confirm.ShowConfirm(string.Empty, desc, "确定", diamond);
    }
    void diamond() { }
    void CancelFeed()	{}



}
