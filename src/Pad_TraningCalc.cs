/*
 * Shows and settles the training result. Start pauses the game, picks the title, fills the coin
 * and diamond texts and saves the earnings, all once per instance. Because of this, SetWinOrFailed
 * has to run after Awake and before Start. Both buttons unpause before loading a scene:
 * "GameStart" for back, or "Training" again with the mode set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pad_TraningCalc : PadBase
{
    private Image tiltleImage;
    private Button backButton;
    private Button againButton;
    private Text coin_text;
    private Text diamond_text;
    private GameObject DiamondImage;

    [HideInInspector]
    public bool isWin = true;

    protected override void Awake()
    {
        tiltleImage = transform.Find("Title").GetComponent<Image>();
        backButton = transform.Find("BackButton").GetComponent<Button>();
        againButton = transform.Find("AgainButton").GetComponent<Button>();
        coin_text = transform.Find("CoinImage").Find("Coin").GetComponent<Text>();
        DiamondImage = transform.Find("DiamondImage").gameObject;
        diamond_text = DiamondImage.transform.Find("Diamond").GetComponent<Text>();
        // Defaults to a win on each Awake, so a failure must be set after Awake and before Start.
        isWin = true;
    }

    protected override void Start()
    {
        EventTriggerListener.Get(backButton.gameObject).onClick = OnUIClick;
        EventTriggerListener.Get(againButton.gameObject).onClick = OnUIClick;

        //====游戏结算  游戏暂停
        PauseGame(true);
        //设置界面标题
        SetTitleImage();
        //设置值
        SetTextValue();
        //储存本局游戏数据
        SavePlayData();
    }

    /// <summary>
    /// 注册UI点击事件回调方法
    /// </summary>
    /// <param name="obj"></param>
    private void OnUIClick(GameObject obj)
    {
        if (obj.name == "BackButton")
        {//====返回大厅
            // Unpauses before the jump so that the next scene does not start paused.
            PauseGame(false);
            Pad_Loading.StartJumpScene("GameStart");
        }
        if (obj.name == "AgainButton")
        {//====再战一局
            PauseGame(false);
            GlobalData.s_playMode = GlobalData.Mode_Training;
            Pad_Loading.StartJumpScene("Training");
        }
    }

    /// <summary>
    /// 通关或失败UI显示   true通关 false失败
    /// </summary>
    /// <param name="_isWin"></param>
    public void SetWinOrFailed(bool _isWin)
    {
        isWin = _isWin;
    }


    /// <summary>
    /// 设置游戏结算界面标题
    /// </summary>
    private void SetTitleImage()
    {
        if (isWin)
        {
            SetImageSprite(tiltleImage, "img_gameover_top");
        }
        else
        {
            // Both outcomes use the same title sprite; a loss only hides the diamond row.
            SetImageSprite(tiltleImage, "img_gameover_top");
            DiamondImage.SetActive(false);
        }
    }


    /// <summary>
    /// 更新钻石金币
    /// </summary>
    private void SetTextValue()
    {
        coin_text.text = MyMath.ThousandsFormat(GlobalData.Coin);
        if (isWin)
        {
            diamond_text.text = MyMath.ThousandsFormat(GlobalData.Diamond);
        }
    }
    /// <summary>
    /// 保存游戏玩家数据
    /// </summary>
    private void SavePlayData()
    {
        //=======保存游戏金币
        PlayerData.GetInstance().SetCoin(GlobalData.Coin);
        //====更新UI界面上的金币数量
        TalkingDataManager.Instance.OnEvent(ItemType.coin, GlobalData.Coin, -1, "训练场获得金币");
        //====如果结算界面是通关
        if (isWin)
        {
            //=========保存游戏钻石
            PlayerData.GetInstance().SetDiamond(GlobalData.Diamond);
            //====更新UI界面上的钻石数量
            TalkingDataManager.Instance.OnEvent(ItemType.diamond, GlobalData.Diamond, -1, "训练场获得钻石");
        }
    }
}
