/*
 * One shop entry that fills icon, name, description and price from its shop record, with a
 * separate layout for consume type 3, and buys through the payment manager. On success it
 * refreshes any open currency or pet panels, flies the gained item toward the Pad_Buy bar, shows a
 * confirmation and re-runs Init. Not-enough-currency and item-overflow results get their own
 * dialogs. Each dialog reuses the UI manager's Pad_ConfirmDialog when there is one; otherwise a
 * new one is created under the parent of Pad_GamePlay and destroyed when closed.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Shoptype : PadBase
{
    /// <summary> 商品图标 </summary>
    public Image shopIcon;

    /// <summary> 获得数量 </summary>
    public Text GetNamb;

    /// <summary> 商品描述 </summary>
    public Text Destext;

    /// <summary> 需要图标 </summary>
    public Image neeedIcon;

    /// <summary> 需要数量 </summary>
    public Text needNumb;

    /// <summary> 购买按钮 </summary>
    public GameObject btnBuy;

    /// <summary> 商品名称 </summary>
    public Text ShopName;

    /// <summary> 原价黄色按钮 </summary>
    public Image yuan;

    private int haveCoin;

    private int Food;

    private int Hp;

    private ShopData shopData;
    private int consumeType;
    private int commodityType;
    private int propType;

    public void Init(int commodity_IndexID)
    {
        // Cached on the first call; later calls reuse it whatever index is passed.
        if (shopData == null)
        {
            shopData = DataBase.Instance.GetShopDataByIndex(commodity_IndexID);
        }

        shopIcon.SetNativeSize();
        consumeType = shopData.consume_type;
        commodityType = shopData.commodity_type;
        propType = shopData.Prop_type01;

        haveCoin = PlayerData.GetInstance().coin;
        Hp = PlayerData.GetInstance().physical_strength;
        needNumb.text = MyMath.ThousandsFormat(shopData.Actual_numb);
        Destext.text = shopData.commodity_Des;
        ShopName.text = shopData.commodity_Name;
        string shopNameText = shopData.commodity_Name;
        // The {0} placeholder in the name becomes the thousands-formatted prop amount; this
        // replaces the plain name set just above.
        shopNameText = shopNameText.Replace("{0}", MyMath.ThousandsFormat(shopData.Prop_numb01));
        SetShopName(shopNameText);
        Food = PlayerData.GetInstance().food;
        yuan.gameObject.SetActive(false);
        // Consume type 3 shows the description and the yellow original-price image and hides the
        // currency icon. Its price is then rewritten without thousands formatting.
        if (consumeType == 3)
        {
            // A one-character price is moved to a fixed spot at (280, 30); longer prices keep the
            // prefab position.
            if (needNumb.text.Length == 1)
            {
                needNumb.transform.localPosition = new Vector2(280, 30);
            }
            ShopName.transform.localPosition = new Vector2(240, 20);
            Destext.gameObject.SetActive(true);
            yuan.gameObject.SetActive(true);
            neeedIcon.gameObject.SetActive(false);
            string txt = shopData.commodity_Des;
            txt = txt.Replace("{0}", shopData.Prop_Addnumb01.ToString());
            SetInfoe(txt);
            SetImageSprite(shopIcon, shopData.commodity_Icon);
            needNumb.text = shopData.Actual_numb.ToString();
        }
        else
        {
            // For other types the description is set only when it is not the literal "0", even
            // though its text object is hidden in this layout.
            if (shopData.commodity_Des != "0")
            {
                string txt = shopData.commodity_Des;
                txt = txt.Replace("{0}", shopData.Prop_Addnumb01.ToString());
                SetInfoe(txt);
            }
            neeedIcon.gameObject.SetActive(true);
            SetImageSprite(neeedIcon, shopData.consume_typeIcon);
            SetImageSprite(shopIcon, shopData.commodity_Icon);
            Destext.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 详情描述
    /// </summary>
    /// <param name="start"></param>
    public void SetInfoe(string start)
    {
        Destext.text = start;
    }

    public void SetShopName(string start)
    {
        ShopName.text = start;
    }

    public void Buy()
    {
        // The charge and the grant both happen in the payment manager; the callback's type is
        // passed on to the shortage dialog as its currency type.
        IpaManager.Instance.StartPay(shopData.commodity_IndexID,
          (result, type) =>
          {
              if (result == PayResult.kPaySuccess)
              {           
                  // Each of these panels is refreshed only if the UI manager currently holds it.
                  var pd = UIManager.Instance.GetPad("Pad_Buy");
                  var pp = UIManager.Instance.GetPad("Pad_Nest");
                  var pe = UIManager.Instance.GetPad("Pad_Pet");
                  if (pd)
                  {
                      Pad_Buy buy = pd as Pad_Buy;
                      buy.ShowGold();
                      // 获得的道具飞向资源栏
                      Pad_AcquiredItem acquired = LoadTools.CreateUIPrefab("UIPrefabs/Pad_AcquiredItem", Vector2.zero, gameObject).GetComponent<Pad_AcquiredItem>();
                      // The fly-in starts at this entry and heads for the Pad_Buy position,
                      // converted into this entry's local space, showing the gained icon and
                      // amount.
                      acquired.SetDataInfo(transform.InverseTransformPoint(buy.transform.position), shopData.get_typeIcon1, shopData.Prop_numb01);
                  }

                  if (pp)
                  {
                      Pad_Nest nest = UIManager.Instance.GetPad("Pad_Nest") as Pad_Nest;
                      nest.ShowGold();
                  }
                  if(pe)
                  {
                      Pad_Pet pet = pe as Pad_Pet;
                      pet.RefreshChip();
                  }
                  // A dialog held by the UI manager is reused at z -100. Otherwise a new one is
                  // spawned at z -10 and destroyed from its confirm callback.
                  if (GameManager.Instance.uiManager && GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog")!=null)
                  {
                      Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                      dialog.transform.localPosition = new Vector3(0, 0, -100);
                      string txt = "购买成功！";
                      dialog.ShowConfirm(string.Empty, txt, "确定", null);
                  }
                  else
                  {
                      Pad_ConfirmDialog dialog = LoadTools.CreateUIPrefab("UIPrefabs/Pad_ConfirmDialog", Vector2.zero, Pad_GamePlay.Instance.transform.parent.gameObject).GetComponent<Pad_ConfirmDialog>();
                      dialog.transform.localPosition = new Vector3(0, 0, -10);
                      string txt = "购买成功！";
                      dialog.ShowConfirm(string.Empty, txt, "确定", () => { Destroy(dialog.gameObject); });
                  }
                  // Re-running Init refreshes the cached balances and the layout after the
                  // purchase.
                  Init(shopData.commodity_IndexID);
                  AudioManager.Instance.SoundPlay("sound_item_get");
              }
              else if (result == PayResult.kPayNotEnoughCurrency)
              {
                  if (GameManager.Instance.uiManager && GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") != null)
                  {
                      Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                      dialog.transform.localPosition = new Vector3(0, 0, -100);
                      string txt = "不足,是否购买？";
                      dialog.ShowConfirmAndCancel(type, 0, string.Empty, txt, "确定", SureFeed, "取消", CancelFeed);
                  }
                  else
                  {
                      Pad_ConfirmDialog dialog = LoadTools.CreateUIPrefab("UIPrefabs/Pad_ConfirmDialog", Vector2.zero, Pad_GamePlay.Instance.transform.parent.gameObject).GetComponent<Pad_ConfirmDialog>();
                      dialog.transform.localPosition = new Vector3(0, 0, -10);
                      string txt = "不足,是否购买？";
                      // On a freshly spawned dialog, the cancel callback destroys it.
                      dialog.ShowConfirmAndCancel(type, 0, string.Empty, txt, "确定", SureFeed, "取消", () => { Destroy(dialog.gameObject); });
                  }
              }
              else if(result == PayResult.kPayItemOverflow)
              {
                  if (GameManager.Instance.uiManager && GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") != null)
                  {
                      Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                      dialog.transform.localPosition = new Vector3(0, 0, -100);
                      string txt = "购买后，物品数量将超出上限,无法继续购买！";
                      dialog.ShowConfirm("提示", txt, "确定", SureFeed);
                  }
                  else
                  {
                      Pad_ConfirmDialog dialog = LoadTools.CreateUIPrefab("UIPrefabs/Pad_ConfirmDialog", Vector2.zero, Pad_GamePlay.Instance.transform.parent.gameObject).GetComponent<Pad_ConfirmDialog>();
                      dialog.transform.localPosition = new Vector3(0, 0, -10);
                      string txt = "购买后，物品数量将超出上限,无法继续购买！";
                      dialog.ShowConfirm("提示", txt, "确定", () => { Destroy(dialog.gameObject); });
                  }
              }
          }
        );
    }

    private void SureFeed()
    {
          
    }

    private void CancelFeed()
    {
         
    }

    private void Beyondlimit()
    {
    }

    /// <summary>
    /// 按钮效果
    /// </summary>
    public void EffectTouchDown(GameObject go)
    {
        // The effect is looked up as a named child; if the child or its EffectDisable is missing,
        // nothing plays. When found, it plays for 0.5 s.
        Transform effectTrans = go.transform.Find("tx_anniufankui_goumai");
        if (effectTrans)
        {
            EffectDisable d = effectTrans.GetComponent<EffectDisable>();
            if (d)
            {
                d.PlayEffect(0.5f);
            }
        }
    }
}
