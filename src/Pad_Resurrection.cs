/*
 * Shows the revive offer in battle: on enable it pauses the game, prices the revive and starts a
 * countdown that Update ticks on unscaled time, with BackCalcUI passed to the timer. Paying
 * diamonds or finishing a video ad increments GlobalData.s_reset_count, hides the pad and calls
 * ResurrectionRole, which unpauses and restarts the fight with all current characters revived.
 * Opening the shop or an ad stops the countdown; the shop's callback or a failed ad resumes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 复活页面
/// </summary>
public class Pad_Resurrection : PadBase
{
	/// <summary>
	/// 显示复活所需钻石
	/// </summary>
	private Text spend_diamon_text;
	private Text reset_count_text;
	private Text time_text;
	/// <summary>
	/// 复活按钮
	/// </summary>
	private Button ok_button;
	/// <summary>
	/// 返回结算界面
	/// </summary>
	private Button back_button;
	private Button look_button;


	private MyTimer myTimer;
	/// <summary>
	/// Countdown length; OnEnable resets the timer to it every time.
	/// </summary>
	private int seconds = 9;
	/// <summary>
	/// Overwritten by ModifyTips on each enable, so 5 is never the price shown.
	/// </summary>
	private int need_diamond = 5;

    protected override void Awake()
	{
		spend_diamon_text = transform.Find("OKButton").transform.Find("Money").GetComponent<Text>();
		reset_count_text = transform.Find("Tips").transform.Find("Count").GetComponent<Text>();
		time_text = transform.Find("CountDownTime").GetComponent<Text>();
		ok_button = transform.Find("OKButton").GetComponent<Button>();
		back_button = transform.Find("BackButton").GetComponent<Button>();
        look_button = transform.Find("LookButton").GetComponent<Button>();

        myTimer = new MyTimer(seconds, false);
	}

	protected override void OnEnable()
	{
        base.OnEnable();
                
        ModifyTips();
		PauseGame(true);

		myTimer.SetCurTime(seconds);
		myTimer.Start(BackCalcUI);

		//暂停游戏去打开这个界面,由于时间控制为0,所以摄像机要单独去跟新位置
		GameMountPoint.Instance.ShowMainCamera(true);

        // After the first revive the ad option is hidden and the diamond button is moved to y
        // -132.
        if (GlobalData.s_reset_count > 0)
		{
			look_button.gameObject.SetActive(false);
            ok_button.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -132f);
		}
    }

	protected override void OnDisable()
	{
		base.OnDisable();
	}

    protected override void Start()
	{
		EventTriggerListener.Get(ok_button.gameObject).onClick = OnUIClick;
		EventTriggerListener.Get(back_button.gameObject).onClick = OnUIClick;
		EventTriggerListener.Get(look_button.gameObject).onClick = OnUIClick;
	}

	protected override void Update()
	{
		// Unscaled update keeps the countdown running while the game is paused.
		myTimer.UpdateNoScale();
		time_text.text = myTimer.GetCurTime().ToString();
	}

	private void OnUIClick(GameObject obj)
	{
        AudioManager.Instance.SoundPlay("sound_click");
        
		//玩家选择复活
		if (obj.name == "OKButton")
		{
            //如果剩余钻石小于所需钻石
            if (PlayerData.GetInstance().diamond < need_diamond)
			{
                // The countdown halts while the shop is open; the callback set below resumes it.
                myTimer.Stop();
                Pad_GamePlay.Instance.UI_Shop.ShowPad(true);
                Pad_GamePlay.Instance.UI_Shop.ChooseOnce(2);
                Pad_GamePlay.Instance.UI_Shop.CallBack = () =>
                {
                    myTimer.Continue();
                };
            }
            else
			{
				//钻石购买
				PlayerData.GetInstance().SetDiamond(-need_diamond);
			    // Records the diamond spend as a negative amount.
			    TalkingDataManager.Instance.OnEvent(ItemType.diamond, -need_diamond, -1, "使用钻石复活");

			    // Counting the revive before ResurrectionRole raises the price the next time the
			    // pad opens.
			    GlobalData.s_reset_count++;
				//若复活成功,则隐藏该界面,重新开始本场战斗
				ShowPad(false);
				ResurrectionRole();

                
            }
        }

        //玩家选择不复活
        if (obj.name == "BackButton")
		{
			BackCalcUI();
		}

		//玩家选择看广告复活
		if (obj.name == "LookButton")
		{
            myTimer.Stop();
            Debug.Log("看广告啦！！！！！  看完免费复活");
            GameObject waitObj = LoadTools.CreateUIPrefab("UIPrefabs/UI_Wait", Vector2.zero, PlayCanvas.instance.gameObject);

            AdsManager.Instance.CacheVideo((string result) => {
                // The wait overlay is removed as soon as caching answers either way; only the
                // exact result "success" goes on to play the video, and any other result resumes
                // the countdown.
                GameObject.DestroyImmediate(waitObj);
                if (result.Equals("success"))
                {
                    AdsManager.Instance.ShowVideo((string tempresult) => {
                        if (tempresult.Equals("success"))
                        {
                            TalkingDataManager.Instance.OnEvent("观看广告复活");
                            GlobalData.s_reset_count++;
                            ShowPad(false);
                            ResurrectionRole();
                        }
                        else
                        {
                            myTimer.Continue();
                        }
                    });
                }
                else
                {
                    myTimer.Continue();
                }
            });
        }
	}

	/// <summary>
	/// Coroutine that holds the countdown until UI_BuySausage is no longer shown, checking once per
	/// frame.
	/// </summary>
	private IEnumerator ResumeTime()
	{
		//若买体力的界面打开了,则需要等到他关闭后再计时
		while (Pad_GamePlay.Instance.UI_BuySausage.IsShow())
		{
			yield return null;
		}
		myTimer.Continue();
	}

	/// <summary>
	/// 刷新需要消耗的钻石和显示的次数
	/// </summary>
	private void ModifyTips()
	{
		// Price grows 10 per revive: with 0 revives it costs 10, with 1 it costs 20; the count
		// line shows ResetCount minus revives used.
		need_diamond = 10 + 10 * GlobalData.s_reset_count;
		spend_diamon_text.text = need_diamond.ToString();
		reset_count_text.text = (GlobalData.ResetCount - GlobalData.s_reset_count).ToString();
	}

	/// <summary>
	/// 返回战斗结算ui 
	/// </summary>
	private void BackCalcUI()
	{
		ShowPad(false);
		Pad_GamePlay.Instance.UI_Calc.ShowPad(true);
	}

	/// <summary>
	/// 复活角色
	/// </summary>
	private void ResurrectionRole()
	{
		PauseGame(false);
		foreach (CharacterInfos role in GameAttribute.gameAttribute.currentUseCharacters)
		{
            //角色复活
			role.Resurrection();
		}

        Pad_GamePlay.Instance.InitBattleRoleHead();
		Pad_GamePlay.Instance.CoolDownImmediate();
		// The player manager is reset before BattleAgain restarts the fight.
		PlayerManager.instance.Reset();

		PlayerManager.instance.BattleAgain();

		ItemData data = DataBase.Instance.GetItemDataByItemID(10008);
		BuffManager.AddBuff(data, -1);
	}
}
