/*
 * Drives the redeem-code dialog: the player types a code, OnCommit validates it through
 * CheckInputCode and either floats an error tip or opens the success window listing the rewards.
 * Validation runs in a fixed order and, on success, already records the code's type as claimed in
 * SaveData, so the check changes saved state. The success view fills up to five reward templates
 * from the award's shop entry and passes the award ID to IpaManager.paySuccess. Cancel, close and
 * the success confirm button all just hide the pad.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



/// <summary>
/// 兑换码功能界面
/// </summary>
public class Pad_RedeemCode : PadBase
{

    public Button btn_Cancel;
    public Button btn_Sure;
    public Button btn_Close;
    public InputField keyInput;
    public Text tips;
    public Button btn_SucSure;

    public ItemTemplate[] itemList;
    public GameObject mainWindow;
    public GameObject successWindow;


    private string inputValue;

    /// <summary>
    /// Tip's resting position, captured in Awake and restored when the rise tween completes.
    /// </summary>
    private Vector3 oldWordsPos;
    private Tweener tweenMove;
    private Tweener tweenAlpha;

    protected override void Awake()
    {
        btn_Cancel.onClick.AddListener(OnClose);
        btn_Close.onClick.AddListener(OnClose);
        btn_SucSure.onClick.AddListener(OnClose);
        btn_Sure.onClick.AddListener(OnCommit);

        tips.gameObject.SetActive(false);

        oldWordsPos = tips.transform.localPosition;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        mainWindow.SetActive(true);
        successWindow.SetActive(false);
        // Each opening starts on the input view with an empty field.
        keyInput.text = string.Empty;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void OnClose()
    {
        ShowPad(false);
    }

    /// <summary>
    /// 提交兑换码进行检测
    /// </summary>
    public void OnCommit()
    {
        this.inputValue = keyInput.text;
        CodeType type = this.CheckInputCode(inputValue);
        switch (type)
        {
            case CodeType.Empty:
                this.OnTipsShow("兑换码不能为空");
                break;
            case CodeType.InCorrect:
                this.OnTipsShow("兑换码不正确");
                break;
            case CodeType.OutOfDate:
                this.OnTipsShow("兑换码已过期");
                break;
            case CodeType.HasGet:
                this.OnTipsShow("已领取过此次奖励");
                break;
            case CodeType.Success:
                this.OpenSuccessWindow(inputValue);
                break;
        }
    }

    /// <summary>
    /// 提示框的显示
    /// </summary>
    /// <param name="msg">提示文字</param>
    public void OnTipsShow(string msg)
    {
        tips.text = msg;
        tips.gameObject.SetActive(true);

        // Both tweens are built once with auto-kill off, so later tips restart them instead of
        // stacking new tweens; Restart(true) also replays any delay.
        if (tweenMove != null)
        {
            tweenMove.Restart(true);
        }
        else
        {
            // Rises 200 units in 1.5 s; the end point is fixed when the tween is built, and
            // completion snaps the tip back to oldWordsPos and hides it.
            tweenMove = this.tips.transform.DOLocalMove(this.tips.transform.localPosition + new Vector3(0f, 200f), 1.5f).SetEase(Ease.Linear).SetAutoKill(false).OnComplete(delegate()
            {
                this.tips.transform.localPosition = oldWordsPos;
                this.tips.gameObject.SetActive(false);
            });
        }
        if (tweenAlpha != null)
        {
            tweenAlpha.Restart(true);
        }
        else
        {
            // Fades to transparent over the same 1.5 s; completion sets alpha back to 1 so the
            // next tip starts visible.
            tweenAlpha = this.tips.DOFade(0f, 1.5f).SetAutoKill(false).OnComplete(delegate()
            {
                this.tips.color = new Color(this.tips.color.r, this.tips.color.g, this.tips.color.b, 1f);
            });
        }
    }

    /// <summary>
    /// 检测兑换码
    /// </summary>
    public CodeType CheckInputCode(string code)
    {
        CodeType result = CodeType.Empty;
        // Checks run in order empty, unknown, expired, already claimed; e.g. an existing code
        // whose limitDate has passed returns OutOfDate even if its type was never claimed.
        if (string.IsNullOrEmpty(code))
        {
            result = CodeType.Empty;
        }
        else if (!DataBase.Instance.IsRedeemCodeExist(code))
        {
            result = CodeType.InCorrect;
        }
        else
        {
            RedeemCodeData data = DataBase.Instance.GetRedeemCodeDataByCode(code);
            // Compared against local time from DateTime.Now.
            if (DateTime.Now > data.limitDate)
            {
                result = CodeType.OutOfDate;
            }
            else
            {
                // The claim flag is keyed by the code's type, not the code text, so codes sharing
                // a type share one claim.
                string hasGetKey = "RedeemCodeType_" + data.type;
                if (SaveData.GetBool(hasGetKey))
                {
                    result = CodeType.HasGet;
                }
                else
                {
                    // Marks the type claimed before any reward is shown.
                    SaveData.SetBool(hasGetKey, true);
                    result = CodeType.Success;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 打开兑换成功的界面
    /// </summary>
    /// <param name="keyCode">兑换码</param>
    public void OpenSuccessWindow(string keyCode)
    {
        RedeemCodeData data = DataBase.Instance.GetRedeemCodeDataByCode(keyCode);
        ShopData shopData = DataBase.Instance.GetShopDataByIndex(data.codeAwardID);
        // Sets the same flag CheckInputCode already set.
        SaveData.SetBool("RedeemCodeType_" + data.type, true);

        // All templates are hidden first; a reward slot is filled only when its icon name is not
        // "0", and a fifth reward needs itemList to have five entries.
        for (int i = 0; i < itemList.Length; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }

        if (shopData.get_typeIcon1 != "0")
        {
            itemList[0].SetItem(shopData.get_typeIcon1, shopData.Prop_type01, shopData.Prop_numb01, string.Empty);
        }
        if (shopData.get_typeIcon2 != "0")
        {
            itemList[1].SetItem(shopData.get_typeIcon2, shopData.Prop_type02, shopData.Prop_numb02, string.Empty);
        }
        if (shopData.get_typeIcon3 != "0")
        {
            itemList[2].SetItem(shopData.get_typeIcon3, shopData.Prop_type03, shopData.Prop_numb03, string.Empty);
        }
        if (shopData.get_typeIcon4 != "0")
        {
            itemList[3].SetItem(shopData.get_typeIcon4, shopData.Prop_type04, shopData.Prop_numb04, string.Empty);
        }
        if (shopData.get_typeIcon5 != "0")
        {
            itemList[4].SetItem(shopData.get_typeIcon5, shopData.Prop_type05, shopData.Prop_numb05, string.Empty);
        }

        IpaManager.Instance.paySuccess(data.codeAwardID);

        // Swaps to the success view.
        this.mainWindow.SetActive(false);
        this.successWindow.SetActive(true);
    }
}

