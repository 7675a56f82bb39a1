/*
 * Offers sharing either a score text or a saved photo to a WeChat friend or to the friend circle,
 * chosen by the static s_shareKind. OnEnable resets s_shareKind to text each time the panel is
 * enabled. Start sends every button to one OnClick, which picks its action from the clicked
 * object's name, and fills itemNode with the reward items of shop entry s_ShopId. A successful
 * text share returns the play result screen and grants the s_ShopId reward at most once, gated by
 * PlayTime and the player's hasShareReward flag. A failed share whose error contains "2008" shows
 * WeChatObj.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class Pad_Share : PadBase
{
    /// <summary>
    /// 分享到微信好友
    /// </summary>
    public Button shareToFriend;

    /// <summary>
    /// 分享到微信好友朋友圈
    /// </summary>
    public Button shareToFriendCircle;

    /// <summary>
    /// 取消
    /// </summary>
    public Button shareCancal;

	/// <summary>
	/// 安装微信
	/// </summary>
	public Button installWeChat;

    public Button shareOK;
    public Button shareOK1;

    public GameObject WeChatObj;
    public GameObject ShareSuccessObj;
    public GameObject ShareSuccessObj1;

    public GameObject itemNode;

	private bool isInstallWeChat = false;

    /// <summary>
    /// Static and shared by every instance; InitItem reads it once in Start for display, while the
    /// text-share callbacks read it again when the reward is granted.
    /// </summary>
    public static int s_ShopId = 118002;
    /// <summary>
    /// Set from outside; because OnEnable overwrites it, a caller wanting a picture share must set
    /// SHARE_PICTURE after the panel has been enabled.
    /// </summary>
    public static ShareKind s_shareKind = ShareKind.SHARE_TEXT;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Any kind chosen before the panel became active is discarded here.
        s_shareKind = ShareKind.SHARE_TEXT;
    }

    protected override void Start()
    {
        // All six buttons share OnClick, which tells them apart only by GameObject name, so
        // renaming an object in the prefab silently changes which branch (if any) runs.
        EventTriggerListener.Get(shareToFriend.gameObject).onClick = OnClick;
        EventTriggerListener.Get(shareToFriendCircle.gameObject).onClick = OnClick;
        EventTriggerListener.Get(shareCancal.gameObject).onClick = OnClick;
		EventTriggerListener.Get(installWeChat.gameObject).onClick = OnClick;
        EventTriggerListener.Get(shareOK.gameObject).onClick = OnClick;
        EventTriggerListener.Get(shareOK1.gameObject).onClick = OnClick;

        // Runs once per instance in Start, not on each enable, so the item list is built only
        // once.
        InitItem(); 
    
    }

    protected override void Update()
    {
    }

    public void OnClick(GameObject go)
    {
        AudioManager.Instance.SoundPlay("sound_click");

        // The name tests are separate ifs rather than else-ifs; since the names differ, a click
        // still matches at most one branch.
        if (go.name.Equals("ToFriends"))
        {
            Debug.Log("分享到好友");
            
            if (s_shareKind == ShareKind.SHARE_TEXT)
            {
                // The callback receives a status string ("success" or "fail") and an error text;
                // the message embeds GlobalData.LastScore and the image path is empty.
                SDKManager.Instance.StartShareWechat(UMPlatform.WEIXIN, "我在《爆笑虫子之彩虹小队》中达到" + GlobalData.LastScore + "分，等你来挑战！", string.Empty, delegate(string str, string error)
                {
                    if (str.Equals("success"))
                    {
                        Pad_GamePlay.Instance.UI_Calc.BackButton();
                        // Example: PlayTime 200 with no earlier reward shows ShareSuccessObj and
                        // grants the reward; a second successful share then finds hasShareReward
                        // true and shows ShareSuccessObj1 instead.
                        if (GlobalData.PlayTime >= 180 && !PlayerData.GetInstance().hasShareReward)
                        {
                            ShareSuccessObj.SetActive(true);
                            // Passes s_ShopId to IpaManager.paySuccess before the flag is set; the
                            // flag checked above keeps later shares out of this branch.
                            IpaManager.Instance.paySuccess(s_ShopId);
                            PlayerData.GetInstance().SetShareReward(true);
                        }
                        else 
                        {
                            ShareSuccessObj1.SetActive(true);
                        }
                    }
                    // Checked independently of the success test; only a fail whose error text
                    // contains "2008" opens the install panel, and other failures show nothing.
                    if (str.Equals("fail") && error.Contains("2008"))
                    {
                        WeChatObj.SetActive(true);
                    }
                });
            }
            else if (s_shareKind == ShareKind.SHARE_PICTURE)
            {
                // Picture shares send empty text plus the path in Pad_TakePhoto.thisSavaPath; on
                // success they grant no reward and do not call BackButton.
                SDKManager.Instance.StartShareWechat(UMPlatform.WEIXIN, string.Empty, Pad_TakePhoto.thisSavaPath, delegate(string str, string error)
                {
                    if (str.Equals("success"))
                    {
                        ShareSuccessObj1.SetActive(true);
                    }
                    if (str.Equals("fail") && error.Contains("2008"))
                    {
                        WeChatObj.SetActive(true);
                    }
                });
            }
        }

        // Mirrors the friend branch with only the platform changed, so edits to one branch must be
        // copied to the other.
        if (go.name.Equals("ToFriendCircle"))
        {
            Debug.Log("分享到朋友圈");
            if (s_shareKind == ShareKind.SHARE_TEXT)
            {
                SDKManager.Instance.StartShareWechat(UMPlatform.WEIXIN_CIRCLE, "我在《爆笑虫子之彩虹小队》中达到" + GlobalData.LastScore + "分，等你来挑战！", string.Empty, delegate(string str, string error)
                {
                    if (str.Equals("success"))
                    {
                        Pad_GamePlay.Instance.UI_Calc.BackButton();
                        if (GlobalData.PlayTime >= 180 && !PlayerData.GetInstance().hasShareReward)
                        {
                            ShareSuccessObj.SetActive(true);
                            IpaManager.Instance.paySuccess(s_ShopId);

                            PlayerData.GetInstance().SetShareReward(true);
                        }
                        else
                        {
                            ShareSuccessObj1.SetActive(true);
                        }
                    }
                    if (str.Equals("fail") && error.Contains("2008"))
                    {
                        WeChatObj.SetActive(true);
                    }
                });
            }
            else if (s_shareKind == ShareKind.SHARE_PICTURE)
            {
                SDKManager.Instance.StartShareWechat(UMPlatform.WEIXIN_CIRCLE, string.Empty, Pad_TakePhoto.thisSavaPath, delegate(string str, string error)
                {
                    if (str.Equals("success"))
                    {
                        ShareSuccessObj1.SetActive(true);
                    }
                    if (str.Equals("fail") && error.Contains("2008"))
                    {
                        WeChatObj.SetActive(true);
                    }
                });
            }
        }

        if (go.name.Equals("Close"))
        {
            // Destroys the panel object itself rather than deactivating it.
            Destroy(gameObject);
        }

        if (go.name.Equals("HasNoOk"))
        {
            // Only hides the install prompt and leaves the share panel open.
            WeChatObj.SetActive(false);
        }

        if (go.name.Equals("OKButton"))
        {
            
            Destroy(gameObject);
        }
    }

    public void InitItem()
    {
        // The shop row holds five parallel slots of count, type and icon, which are read by the
        // same index.
        ShopData data = DataBase.Instance.GetShopDataByIndex(s_ShopId);
        int[] num = new int[] { data.Prop_numb01, data.Prop_numb02, data.Prop_numb03, data.Prop_numb04, data.Prop_numb05 };
        int[] type = new int[] { data.Prop_type01, data.Prop_type02, data.Prop_type03, data.Prop_type04, data.Prop_type05 };
        string[] icon = new string[] { data.get_typeIcon1, data.get_typeIcon2, data.get_typeIcon3, data.get_typeIcon4, data.get_typeIcon5 };
        // Example: icons {"a","0","b","0","0"} create two items, built from slots 0 and 2 with
        // their matching type and count.
        for (int i = 0; i < icon.Length; i++)
        {
            if (icon[i] == "0") continue;
            // New items are appended under itemNode with nothing cleared first, so calling
            // InitItem again would add duplicates.
            GameObject item = LoadTools.CreateUIPrefab("UIPrefabs/Item", new Vector2(0f, 0f), itemNode);
            item.GetComponent<ItemTemplate>().SetItem(icon[i], type[i], num[i]);
        }

    }
}
