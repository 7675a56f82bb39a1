/*
 * A reusable confirm dialog that fills its parent, shows a message with one or two buttons, and
 * stores the callbacks those buttons run. ShowConfirm hides the cancel button and centres the
 * confirm button. Both ShowConfirmAndCancel overloads show the two buttons side by side. The
 * overload for running short of a resource also puts a resource name before the message, picks a
 * shop tab, and makes OnConfirm open the shop. If Pad_Package reports a matching gift package, it
 * sends the confirm button to that package instead. OnConfirm and OnCancel play a click, hide the
 * panel, then run the stored action.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Pad_ConfirmDialog : PadBase
{

    public Text txt_content;
    public Text txt_sureBtnName;
    public Text txt_cancelBtnName;
    public Image img_icon;

    public Action sureBtnAction;
    public Action cancelBtnAction;

    public GameObject SureBtn;
    public GameObject CancelBtn;

    /// <summary>
    /// Only the resource-shortage overload sets this true, and each Show method writes it again, so
    /// an earlier shortage dialog cannot make a later plain dialog open the shop.
    /// </summary>
    bool NeedShowShop = false;
    /// <summary>
    /// The shop tab passed to Pad_Shop.ChooseOnce: 1 for coin, stamina and food, 2 for diamond.
    /// Other item types leave the value from an earlier call.
    /// </summary>
    public int ChooseShopType = 0;


    public void ShowConfirm(string title = "提示", string content = "", string confirmText = "确定",  Action confirmAction = null)
    {
        // Zeroing both offsets pins the rect's edges to its anchors, so with stretched anchors the
        // panel covers its parent.
        GetComponent<RectTransform>().offsetMin = Vector2.zero;
        GetComponent<RectTransform>().offsetMax = Vector2.zero;


        img_icon.gameObject.SetActive(false);

        NeedShowShop = false;
        txt_content.text = content;
        txt_sureBtnName.text = confirmText;
        // A null action is allowed, because OnConfirm checks for null before invoking it.
        sureBtnAction = confirmAction;
        CancelBtn.SetActive(false);
        // With the cancel button hidden, the confirm button moves to x = 0 so it sits alone in the
        // middle.
        SureBtn.transform.localPosition = new Vector3(0, -140, 0);
        ShowPad();
    }

    public void ShowConfirmAndCancel(string title = "提示", string content = "", string confirmText = "确定", Action confirmAction = null, string cancelText = "取消", Action cancelAction = null)
    {
        GetComponent<RectTransform>().offsetMin = Vector2.zero;
        GetComponent<RectTransform>().offsetMax = Vector2.zero;

        if (title.Equals(""))
        {
            title = "提示";
        }

        img_icon.gameObject.SetActive(false);
        NeedShowShop = false;
        txt_content.text = content;
        txt_sureBtnName.text = confirmText;
        txt_cancelBtnName.text = cancelText;
        sureBtnAction = confirmAction;
        cancelBtnAction = cancelAction;

        ShowPad();

         // The confirm button moves to x = 120 to make room for the visible cancel button.
         CancelBtn.SetActive(true);
        SureBtn.transform.localPosition = new Vector3(120, -140, 0);
    }


    /// <summary>
    /// 资源不足 弹弹板
    /// </summary>
    public void ShowConfirmAndCancel(ItemType type, int itemId, string title = "提示", string content = "", string confirmText = "确定", Action confirmAction = null, string cancelText = "取消", Action cancelAction = null)
    {
        GetComponent<RectTransform>().offsetMin = Vector2.zero;
        GetComponent<RectTransform>().offsetMax = Vector2.zero;

        if (title.Equals(""))
        {
            title = "提示";
        }

        //显示
        NeedShowShop = true;
        // The message text is written after the switch below, once the resource name has been put
        // in front of it.
        txt_sureBtnName.text = confirmText;
        txt_cancelBtnName.text = cancelText;
        sureBtnAction = confirmAction;
        cancelBtnAction = cancelAction;

        ShowPad();

        CancelBtn.SetActive(true);
        SureBtn.transform.localPosition = new Vector3(120, -140, 0);

        // 显示资源UI内容

        img_icon.gameObject.SetActive(false);

        // For example, ItemType.diamond turns content "不足" into "钻石不足" and selects tab 2. The
        // none, Fashion, Chip and zhanqiandaoju cases change neither the text nor the tab.
        switch (type)
        {
            case ItemType.none:
                break;
            case ItemType.coin:
                content = "金币" + content;
                ChooseShopType = 1;
                break;
            case ItemType.diamond:
                content = "钻石" + content;
                ChooseShopType = 2;
                break;
            case ItemType.physical_strength:
                content = "体力" + content;
                ChooseShopType = 1;
                break;
            case ItemType.food:
                content = "烤肠" + content;
                ChooseShopType = 1;
                break;
            case ItemType.Fashion:
                break;
            case ItemType.Chip:
                break;
            case ItemType.zhanqiandaoju:
                break;
        }

        Pad_Package package = UIManager.Instance.GetPad("Pad_Package") as Pad_Package;


        txt_content.text = content;

        // A nonzero itemId is looked up by id. An itemId of 0 passes -1 with the item type as an
        // int. Any match replaces the shop with PopPackage as the confirm action.
        if (itemId != 0)
        {
            if(package.IsContainItemPackage(itemId)){
                NeedShowShop = false;
                sureBtnAction = PopPackage;
            }
        }else{

            if(package.IsContainItemPackage(-1,(int)type)){
                NeedShowShop = false;
                sureBtnAction = PopPackage;
            }
        }
    }


    //弹礼包专用函数
    public void PopPackage()
    {
        Pad_Package package = UIManager.Instance.GetPad("Pad_Package") as Pad_Package;
        package.ShowPad();
        Debug.Log("弹弹弹弹弹弹弹 资源不足，弹礼包");
    }

    public void MovePos(Vector3 pos){
        this.transform.localPosition = pos;
    }

    /// <summary>
    /// The panel hides first, then the shop opens, then the callback runs. When PopPackage is the
    /// action, NeedShowShop is false, so only the package appears.
    /// </summary>
    public void OnConfirm()
    {
        AudioManager.Instance.SoundPlay("sound_click");
        ShowPad(false);
        if (NeedShowShop)
        {
            ShowShopView();
        }
        if (sureBtnAction != null)
        {
            this.sureBtnAction();
        }
    }

    public void OnCancel()
    {
        AudioManager.Instance.SoundPlay("sound_click");
        ShowPad(false);
        if (cancelBtnAction != null)
        {
            this.cancelBtnAction();
        }
    }

    public void ShowShopView()
    {
        // Tries three ways in order: the Pad_Shop singleton, then a sibling object named Pad_Shop,
        // then a new prefab under PlayCanvas. If none of them is available, nothing opens.
        Transform shopParent = transform.parent.Find("Pad_Shop");
        if (Pad_Shop.Instance)
        {
            Pad_Shop.Instance.gameObject.SetActive(true);
            Pad_Shop.Instance.GetComponent<Pad_Shop>().ChooseOnce(ChooseShopType);
        }
        else if (shopParent)
        {
            shopParent.gameObject.SetActive(true);
            shopParent.GetComponent<Pad_Shop>().ChooseOnce(ChooseShopType);
        }
        else if (PlayCanvas.instance)
        {
            GameObject canvasObj = PlayCanvas.instance.gameObject;
            GameObject shopObj = LoadTools.CreateUIPrefab("UIPrefabs/Pad_Shop", Vector2.zero, canvasObj);
            Pad_Shop shopPad = shopObj.GetComponent<Pad_Shop>();
            shopPad.ShowPad();
            shopPad.ChooseOnce(ChooseShopType);
        }
    }

    /// <summary>
    /// Undoes any MovePos offset, so the next time the dialog appears it starts at the origin.
    /// </summary>
    protected override void OnDisable(){
        base.OnDisable();
        MovePos(Vector3.zero);
    }


    /// <summary>
    /// Plays the press effect only when the touched button has that named child and the child
    /// carries an EffectDisable.
    /// </summary>
    public void EffectTouchDown(GameObject go)
    {
        if (go.transform.Find("tx_anniufankui_queding"))
        {
            EffectDisable ef = (go.transform.Find("tx_anniufankui_queding")).GetComponent<EffectDisable>();

            if (ef)
            {
                ef.PlayEffect();
            }
        }
    }


}
