/*
 * Shows one bundle pack in the shop and sells it. Init loads the pack's row by index and fills the
 * four icons, the amounts, both prices and the name. Buy starts payment through IpaManager. On
 * success the callback refreshes the gold and chip displays of the pads that exist, removes
 * one-time packs, shows a success dialog, logs an event and reruns Init. On overflow it only shows
 * a warning.
 */
using UnityEngine;
using UnityEngine.UI;

public class Packageshop : MonoBehaviour
{
    public Text needNumb;
    public Text NNeedNumb;
    public Text Packname;
    public Text element;
    public ShopData shopData;
    Pad_Shop ShopT;
    public Image shopIcon1;
    public Image shopIcon2;
    public Image shopIcon3;
    public Image shopIcon4;

    int ShopTypes1;
    int ShopTypes2;
    int ShopTypes3;
    int ShopTypes4;

    public Text getNumb1;
    public Text getNumb2;
    public Text getNumb3;
    public Text getNumb4;

    public void Init(int commodity_IndexID)
    {
        shopData = DataBase.Instance.GetShopDataByIndex(commodity_IndexID);


        ShopTypes1 = shopData.Prop_type01;
        ShopTypes2 = shopData.Prop_type02;
        ShopTypes3 = shopData.Prop_type03;
        ShopTypes4 = shopData.Prop_type04;

        // Each icon is set to its sprite's pixel size and then halved, so all four follow one
        // scale rule whatever the source art.
        PadBase.SetImageSprite(shopIcon1, shopData.get_typeIcon1);
        shopIcon1.SetNativeSize();
        shopIcon1.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        PadBase.SetImageSprite(shopIcon2, shopData.get_typeIcon2);
        shopIcon2.SetNativeSize();
        shopIcon2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        PadBase.SetImageSprite(shopIcon3, shopData.get_typeIcon3);
        shopIcon3.SetNativeSize();
        shopIcon3.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        PadBase.SetImageSprite(shopIcon4, shopData.get_typeIcon4);
        shopIcon4.SetNativeSize();
        shopIcon4.transform.localScale = new Vector3(0.5f, 0.5f, 1);

        getNumb1.text = MyMath.ThousandsFormat(shopData.Prop_numb01);
        getNumb2.text = MyMath.ThousandsFormat(shopData.Prop_numb02);
        getNumb3.text = MyMath.ThousandsFormat(shopData.Prop_numb03);
        getNumb4.text = MyMath.ThousandsFormat(shopData.Prop_numb04);

        needNumb.text = shopData.Need_numb.ToString();
        // The price is measured as text, so a price of 99 (two characters) moves element to a
        // fixed spot, while 100 keeps the prefab position.
        if (needNumb.text.Length <= 2)
        {
            element.transform.localPosition = new Vector2(45, -108.5f);
        }
        NNeedNumb.text = shopData.Actual_numb.ToString();
        Packname.text = shopData.commodity_Name;

        // Kept for Buy, which removes this pack from the shop's list and refreshes its mask area.
        ShopT = UIManager.Instance.GetPad("Pad_Shop") as Pad_Shop;
    }

    public void Buy()
    {
       // The callback acts only on success and item overflow; any other result does nothing.
       IpaManager.Instance.StartPay(shopData.commodity_IndexID, (PayResult result, ItemType type) =>
       {
        if(result== PayResult.kPaySuccess)
        {
            PadBase pad = UIManager.Instance.GetPad("Pad_Buy");
            PadBase nestPad = UIManager.Instance.GetPad("Pad_Nest");
            PadBase petPad = UIManager.Instance.GetPad("Pad_Pet");
            // Each pad is refreshed only if UIManager returns one, and missing pads are skipped.
            if (pad)
            {
                Pad_Buy buy = pad as Pad_Buy;
                buy.ShowGold();
            }

            if (nestPad)
            {
                Pad_Nest nest = UIManager.Instance.GetPad("Pad_Nest") as Pad_Nest;
                nest.ShowGold();
            }

            if (petPad)
            {
                Pad_Pet pet = petPad as Pad_Pet;
                pet.RefreshChip();
            }

            // Saves the one-time flag under "Package" plus the index, for example Package12, drops
            // this pack from the shop list and destroys its object; Destroy takes effect at the
            // end of the frame, so the rest of this callback still runs.
            if (shopData.Buy_limit == 1)
            {
                SaveData.SetInt("Package" + shopData.commodity_IndexID, 1);
                ShopT.Packages.Remove(this);
                GameObject.Destroy(this.gameObject);

                if (Pad_Nest.Instance)
                {
                    Pad_Nest petData = UIManager.Instance.GetPad("Pad_Nest") as Pad_Nest;
                }
            }

            // Falls back to a scene search when the kept shop reference is gone.
            if (!ShopT)
                ShopT = GameObject.FindObjectOfType<Pad_Shop>();

            ShopT.RefreshPackageListMaskArea();

            // Reuses the dialog pad if UIManager has one; otherwise creates the dialog prefab
            // under Pad_GamePlay's parent at z = -10 and destroys it on confirm.
            if (GameManager.Instance.uiManager && GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") != null)
            {
                Pad_ConfirmDialog confirmDialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                string strTips = "购买成功！";
                confirmDialog.ShowConfirm(string.Empty, strTips, "确定", null);
            }
            else
            {
                Pad_ConfirmDialog confirmDialog = LoadTools.CreateUIPrefab("UIPrefabs/Pad_ConfirmDialog", Vector2.zero, Pad_GamePlay.Instance.transform.parent.gameObject).GetComponent<Pad_ConfirmDialog>();
                confirmDialog.transform.localPosition = new Vector3(0, 0, -10);

                string strTips = "购买成功！";
                confirmDialog.ShowConfirm(string.Empty, strTips, "确定", delegate ()
                {
                    GameObject.Destroy(confirmDialog.gameObject);
                });
            }

            // The analytics event name is a fixed prefix plus the pack name, so each pack is
            // counted on its own.
            string buyName = "购买" + shopData.commodity_Name;
            TalkingDataManager.Instance.OnEvent(buyName);

            // Reading the row again refreshes every label and icon after the purchase.
            this.Init(shopData.commodity_IndexID);


            // 播放物体获取音效
            AudioManager.Instance.SoundPlay("sound_item_get");
        }
        else if (result == PayResult.kPayItemOverflow)
        {
            // Same dialog choice as on success, with the over-limit message; the created dialog
            // is destroyed on confirm.
            if (GameManager.Instance.uiManager && GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") != null)
            {
                Pad_ConfirmDialog confirmDialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                string strTips = "购买后，物品数量将超出上限，无法继续购买！";
                confirmDialog.ShowConfirm(string.Empty, strTips, "确定", null);
            }
            else
            {
                Pad_ConfirmDialog confirmDialog = LoadTools.CreateUIPrefab("UIPrefabs/Pad_ConfirmDialog", Vector2.zero, Pad_GamePlay.Instance.transform.parent.gameObject).GetComponent<Pad_ConfirmDialog>();
                confirmDialog.transform.localPosition = new Vector3(0, 0, -10);
                string strTips = "购买后，物品数量将超出上限，无法继续购买！";
                confirmDialog.ShowConfirm(string.Empty, strTips, "确定", delegate ()
                {
                    GameObject.Destroy(confirmDialog.gameObject);
                });
            }
        }
       });
    }
}
