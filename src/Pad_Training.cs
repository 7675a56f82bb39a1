/*
 * Asks before a training run. The static isChoose toggle survives between instances, and its
 * checkmark image mirrors it. Starting charges coins based on a saved entry count, advances that
 * count, refreshes the coin displays, stores the toggle under "TraningNo", copies the selected
 * character into the training slot, sets training mode and loads the "Training" scene. With too
 * few coins it offers a confirm dialog whose accept button goes through Pad_GameStart.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pad_Training : PadBase
{
    public GameObject GoTraining;
    public Image NOdisplay;
    public Image GameStay;
    public Image Quit;

    private Image choose;
    public static bool isChoose = false;


    public static Pad_Training Instance = null;

    protected override void Start()
    {
        EventTriggerListener.Get(NOdisplay.gameObject).onClick = OnGoTraining;
        EventTriggerListener.Get(GameStay.gameObject).onClick = OnGameStart;
        EventTriggerListener.Get(Quit.gameObject).onClick = QuitGame;
        // This path must exist under the panel; Start fails if it does not.
        choose = transform.FindChild("bt/choose/backechoose").GetComponent<Image>();
        // Restores the checkmark from the static flag, so a reopened panel shows the last choice.
        choose.gameObject.SetActive(isChoose);
    }

    protected override void Awake()
    {
    }

    protected override void Update()
    {
    }

    private void OnGoTraining(GameObject ot)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        if (isChoose == false)
        {
            isChoose = true;
            choose.gameObject.SetActive(true);
        }
        else if(isChoose==true)
        {
            isChoose = false;
            choose.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="ot"></param>
    private void OnGameStart(GameObject ot)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        Pad_Nest nest = Pad_Nest.Instance;
        // The test is strictly greater, so coins exactly equal to goldnumb take the
        // purchase-prompt branch.
        if (PlayerData.GetInstance().coin > Pad_Nest.Instance.goldnumb)
        {
            // The cost is looked up from the saved count, which is then advanced; for example a
            // count of 2 charges the cost for 2, saves 3 and shows the cost for 3 as the next
            // price.
            nest.enterNumb = SaveData.GetInt("enterNumb");
            nest.goldnumb = DataBase.Instance.GetAdventureConsumByInTime(nest.enterNumb);

            PlayerData.GetInstance().SetCoin(-nest.goldnumb);
            // 更新大厅UI金币
            TalkingDataManager.Instance.OnEvent(ItemType.coin, -nest.goldnumb, -1,"训练场消耗金币");
            Pad_Buy pad = UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy;
            pad.ShowGold();
            nest.enterNumb += 1;
            nest.GoldNumb.text = DataBase.Instance.GetAdventureConsumByInTime(nest.enterNumb).ToString();
            SaveData.SetInt("enterNumb", nest.enterNumb);
            Pad_Nest padNest= UIManager.Instance.GetPad("Pad_Nest") as Pad_Nest;
            padNest.ShowTraningGold();
            // 重生复活次数
            SaveData.SetBool("TraningNo", isChoose);
            GameAttribute.gameAttribute.trainingCharacters[0] = GameAttribute.gameAttribute.allCharacters[nest.index].Clone();
            // 设置游戏模式
            GlobalData.s_playMode = GlobalData.Mode_Training;

            // 重置游戏进入前的角色属性
            GlobalData.ResetCombatProceeds();

            // 跳转场景
            Pad_Loading.StartJumpScene("Training");
        }
        else
        {
            Pad_ConfirmDialog pad = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog")  as Pad_ConfirmDialog;
            ShopData[] shopDatas = DataBase.Instance.GetShopDataByItemType(5);
            ShopData shopData = shopDatas[shopDatas.Length - 1];
            string str = string.Format("不足,是否购买？");
            pad.ShowConfirmAndCancel(ItemType.coin, 0, "金币不足", str, "确定", Surecoin, "取消",CancelCoin);
        }
    }

    /// <summary>
    /// 取消 本次游戏
    /// </summary>
    /// <param name="ot"></param>
    private void QuitGame(GameObject ot)
    {
        // Clears the static toggle so the next opening starts unchecked.
        choose.gameObject.SetActive(false);
        isChoose = false;
        AudioManager.Instance.SoundPlay("sound_click");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 确定
    /// </summary>
    private void Surecoin() 
    {
        AudioManager.Instance.SoundPlay("sound_click");
        // Passes 1 to Pad_GameStart's click handler.
        Pad_GameStart.Instance.OnUIClick(1);
    }
    /// <summary>
    /// 取消
    /// </summary>
    private void CancelCoin() 
    {
        AudioManager.Instance.SoundPlay("sound_click");
    }
}
