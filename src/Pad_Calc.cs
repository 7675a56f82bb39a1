/*
 * Runs the end-of-run results screen. Awake caches the child widgets and hides the gameplay pad.
 * Start fills in the totals, pauses the game, lists the collected materials, writes the run into
 * PlayerData and clears buffs, bullets and enemies, then lays out the screen for training or
 * normal mode; normal mode also updates achievements and the top-10 score and distance records.
 * OnEnable starts a timer that Update ticks and that calls PopPackage to possibly offer a gift
 * package. OK unpauses and loads the GameStart scene, and Share opens Pad_Share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Pad_Calc : PadBase {
    private Image title_image;
    private Text time_text;
    private Text distance_text;
    private Text score_text;
    private Text coin_text;
    private Text food_text;
    private Button ok_button;
    [HideInInspector]
    public Button share_button;
    private GameObject thingsTarget;
    /// <summary>
    /// Built in Awake, started in OnEnable with PopPackage as its callback, ticked in Update and
    /// reset in OnDisable, so each showing of the pad runs it afresh.
    /// </summary>
    private MyTimer myTimer;
    public Pad_Calc() { }
    protected override void Awake() {
        myTimer = new MyTimer(2.0f, false);

        title_image = transform.Find("Title").GetComponent<Image>();
        time_text = transform.Find("Time").GetComponent<Text>();
        distance_text = transform.Find("Distance").GetComponent<Text>();
        score_text = transform.Find("Score").GetComponent<Text>();
        coin_text = transform.Find("Coin").GetComponent<Text>();
        food_text = transform.Find("Food").GetComponent<Text>();
        ok_button = transform.Find("OKButton").GetComponent<Button>();
        share_button = transform.Find("ShareButton").GetComponent<Button>();
        thingsTarget = transform.Find("Things").gameObject;
        // Pad_GamePlay.Instance must already exist when this pad wakes.
        Pad_GamePlay.Instance.ShowPad(false);
    }

    protected override void OnEnable()
    {
        AudioManager.Instance.BGMPlay("music_jiesuan");
        myTimer.SetCurTime(1.0f);
        myTimer.Start(PopPackage);
    }
    public void PopPackage() {
        // No package pops when packageIndex equals noPopPackageIndex; otherwise each mode spends
        // one of its own remaining pop counts, and at zero or below nothing happens.
        if (GameAttribute.gameAttribute.packageIndex != GameAttribute.gameAttribute.noPopPackageIndex)
        {
            if (GlobalData.s_playMode == GlobalData.Mode_Normal)//跑图模式
            {
                if (PlayerData.GetInstance().runOverPopTimes <= 0)
                {
                    return;
                }
                PlayerData.GetInstance().SetRunPopTimes(PlayerData.GetInstance().runOverPopTimes - 1);

                // Random.Range with int bounds excludes the maximum, so packageType is 0, 1 or 2.
                Pad_GamePlay.Instance.UI_Package.packageType = UnityEngine.Random.Range(0, 3);
                Pad_GamePlay.Instance.UI_Package.ShowPad(true);
                Debug.Log("弹弹弹弹弹弹弹 PopPackage run  随机弹出补给礼包/新手礼包/进阶礼包中的一个");
            }
            else if (GlobalData.s_playMode == GlobalData.Mode_Training)//训练模式
            {
                if (PlayerData.GetInstance().trainOverPopTimes <= 0)
                {
                    return;
                }
                PlayerData.GetInstance().SetTrainPopTimes(PlayerData.GetInstance().trainOverPopTimes - 1);

                Pad_GamePlay.Instance.UI_Package.packageType = UnityEngine.Random.Range(0, 3);
                Pad_GamePlay.Instance.UI_Package.ShowPad(true);
                Debug.Log("弹弹弹弹弹弹弹 PopPackage  随机弹出补给礼包/新手礼包/进阶礼包中的一个");
            }
        }

    }
    protected override void OnDisable()
    {
        base.OnDisable();
        myTimer.Reset();
    }

    protected override void Start() {
        EventTriggerListener.Get(ok_button.gameObject).onClick = OnUIClick;
        EventTriggerListener.Get(share_button.gameObject).onClick = OnUIClick;
        SetTextValue();
        // Pausing comes before saving and cleanup, and the OK handler is the only place in this
        // class that unpauses.
        PauseGame(true);
        ShowMaterialProps();
        SavePlayData();
        //恢复默认修改过的参数
        BuffManager.InitAttributeAddition();
        foreach (CharacterInfos info in GameAttribute.gameAttribute.allCharacters)
        {
            info.dress_data.Reset();
        }

        BuffManager.RemoveAllBuff();
        // Bullets and enemies left from the run are removed, and the main camera is shown again,
        // before the mode-specific layout.
        GlobalData.RemoveAllBullet();
        GlobalData.RemoveAllEnemy();

        GameMountPoint.Instance.ShowMainCamera(true);



        if (GlobalData.s_playMode == GlobalData.Mode_Training)//训练模式
        {
            transform.Find("ScoreImage").gameObject.SetActive(false);
            transform.Find("CoinImage").gameObject.SetActive(false);
            time_text.gameObject.SetActive(false);
            score_text.gameObject.SetActive(false);
            coin_text.gameObject.SetActive(false);

            // Zero-duration DOTween moves reposition at once: distance rises by 100 and food by
            // 250, closing the gaps left by the hidden time, score and coin rows.
            distance_text.rectTransform.DOLocalMoveY(distance_text.rectTransform.anchoredPosition.y + 100, 0.0f);
            food_text.rectTransform.DOLocalMoveY(food_text.rectTransform.anchoredPosition.y + 250, 0.0f);

            Image distance_text_image = transform.Find("DisImage").GetComponent<Image>();
            Image coin_text_image = transform.Find("CoinImage").GetComponent<Image>();
            Image food_text_image = transform.Find("FoodImage").GetComponent<Image>();
            distance_text_image.rectTransform.DOLocalMoveY(distance_text_image.rectTransform.anchoredPosition.y + 100, 0.0f);
            coin_text_image.rectTransform.DOLocalMoveY(coin_text_image.rectTransform.anchoredPosition.y + 250, 0.0f);
            food_text_image.rectTransform.DOLocalMoveY(food_text_image.rectTransform.anchoredPosition.y + 250, 0.0f);
        }
        else if (GlobalData.s_playMode == GlobalData.Mode_Normal)//跑图模式
        {
            SetButton();

            // Achievement progress for distance, score and bosses killed is reported only in
            // normal mode.
            AchievementManager.SetAchiProgress(120001, Convert.ToInt32(GlobalData.Distance));
            AchievementManager.SetAchiProgress(120101, GlobalData.LastScore);
            AchievementManager.SetAchiProgress(120201, GlobalData.KillBossNumb);



            // Type 2 marks the score row and type 1 the distance row in HasNewRecord, and each key
            // prefixes the saved slot names.
            SaveAdventureRecord(GlobalData.s_adventureScoreData, GlobalData.LastScore, "Score", 2);
            SaveAdventureRecord(GlobalData.s_adventureDistanceData, Convert.ToInt32(GlobalData.Distance), "Distance", 1);


            if (NoviceGuide.Instance.IsTeach() && NoviceGuide.Instance.IsUnusedBigStep(2))
            {
                NoviceGuide.Instance.SaveBigStepArray(2);
            }
        }
    }

    protected override void Update() {
        myTimer.UpdateNoScale();
    }
    private void OnUIClick(GameObject obj) {
        AudioManager.Instance.SoundPlay("sound_click");
        if (obj.name == "OKButton") {
            PauseGame(false);
            Pad_Loading.StartJumpScene("GameStart");
        }
        if (obj.name == "ShareButton") {
            // Pad_Share is created under this pad's parent, as a sibling rather than a child.
            LoadTools.CreateUIPrefab("UIPrefabs/Pad_Share", Vector2.zero, transform.parent.gameObject);
        }
    }
    private void SetButton() {
        share_button.gameObject.SetActive(true);
        // The share button takes the OK button's old spot while OK moves 200 to the right at once;
        // BackButton moves it 200 back, so the two calls must stay paired.
        ok_button.transform.DOLocalMoveX(ok_button.transform.localPosition.x + 200, 0.0f);

        // Reward items are previewed only after at least 180 seconds of play and while the share
        // reward has not been taken; otherwise the item background is hidden.
        if (GlobalData.PlayTime >= 180 && !PlayerData.GetInstance().hasShareReward) {
            ShopData data = DataBase.Instance.GetShopDataByIndex(Pad_Share.s_ShopId);
            int[] numbs = new int[] { data.Prop_numb01, data.Prop_numb02, data.Prop_numb03, data.Prop_numb04, data.Prop_numb05 };
            int[] types = new int[] { data.Prop_type01, data.Prop_type02, data.Prop_type03, data.Prop_type04, data.Prop_type05 };
            int[] ids = new int[] { data.Prop_ID01, data.Prop_ID02, data.Prop_ID03, data.Prop_ID04, data.Prop_ID05 };
            string[] typeIcons = new string[] { data.get_typeIcon1, data.get_typeIcon2, data.get_typeIcon3, data.get_typeIcon4, data.get_typeIcon5 };
            int itemNum = 0;
            for (int i = 0; i < typeIcons.Length; i++)
            {
                // An icon name of "0" marks an unused slot among the five.
                if (typeIcons[i] != "0")
                {
                    itemNum++;
                }
            }
            Image item_group = share_button.transform.Find("ItemBackGround").GetComponent<Image>();
            // Background width is 370 for three or more items and 185 for one or two; for example,
            // 2 items give 185 x 121.
            item_group.rectTransform.sizeDelta = new Vector2(370 * ((itemNum > 2) ? 1 : 0.5f), 121);

            for (int i = 0; i < typeIcons.Length; i++)
            {
                if (typeIcons[i] != "0")
                {
                    GameObject item = LoadTools.CreateUIPrefab("UIPrefabs/Item", new Vector2(0, 0), item_group.transform.Find("LayoutGroup").gameObject);
                    item.GetComponent<ItemTemplate>().SetItem(typeIcons[i], types[i], numbs[i], string.Empty);
                }
            }
        }
        else {
            share_button.transform.Find("ItemBackGround").gameObject.SetActive(false);
        }

    }
    public void BackButton() {
        share_button.gameObject.SetActive(false);
        ok_button.transform.DOLocalMoveX(ok_button.transform.localPosition.x - 200, 0.0f);
    }
    private void SetTextValue() {
        // Convert.ToInt32 on a fractional Distance rounds to the nearest value with ties to even,
        // so 12.5 becomes 12 and 13.5 becomes 14.
        time_text.text = MyMath.GetTime_HMS(GlobalData.PlayTime);
        distance_text.text = MyMath.ThousandsFormat(Convert.ToInt32(GlobalData.Distance));
        score_text.text = MyMath.ThousandsFormat(GlobalData.LastScore);
        coin_text.text = MyMath.ThousandsFormat(GlobalData.Coin);
        food_text.text = MyMath.ThousandsFormat(GlobalData.FoodProp);
    }
    /// <summary>
    /// 保存玩家数据。。
    /// </summary>
    private void SavePlayData() {
        PlayerData.GetInstance().SetCoin(GlobalData.Coin);
        PlayerData.GetInstance().SetDiamond(GlobalData.Diamond);
        PlayerData.GetInstance().SetScore(GlobalData.LastScore);
        PlayerData.GetInstance().SetFood(GlobalData.FoodProp);
        PlayerData.GetInstance().SetDisance(Convert.ToInt32(GlobalData.Distance));
        PlayerData.GetInstance().SetPlayTime(Convert.ToInt32(GlobalData.PlayTime));
        // Each collected material's count is added to PlayerData's stored consumables by id, while
        // the other totals are passed straight to their setters.
        List<int> keys = new List<int>(GlobalData.MaterialProps.Keys);
        for (int j = 0; j < keys.Count; j++) {
            int id = keys[j];
            int value = GlobalData.MaterialProps[id];

            PlayerData.GetInstance().MaterialProps.AddConsumablesData(id, value);
        }
    }
    public void ShowMaterialProps() {
        Vector2 p = Vector2.zero;
        List<int> keys = new List<int>(GlobalData.MaterialProps.Keys);
        for (int i = 0; i < keys.Count; i++) {
            // Icons are laid out five per row, 180 apart horizontally and 200 lower per row, so
            // index 7 lands at (360, -200).
            p = new Vector2(180 * (i % 5), -200 * (i / 5));
            GameObject tempObj = LoadTools.CreateUIPrefab("UIPrefabs/MaterialProps", p, thingsTarget);
            if (tempObj) {
                Image tempImage = tempObj.GetComponent<Image>();
                ItemData thisItem = DataBase.Instance.GetItemDataByItemID(keys[i]);
                // An unknown item id keeps the prefab's default sprite but still shows its count.
                if (thisItem != null) {
                    SetImageSprite(tempImage, thisItem.iconName);
                }

                Text tempText = tempObj.GetComponentInChildren<Text>();
                tempText.text = GlobalData.MaterialProps[keys[i]].ToString();
            }
        }
    }

    public void SaveAdventureRecord(List<AllAdventureRecordData> adventureData, int recordNumb, string saveKey, int type = 1) {
        // A result of zero is never recorded.
        if (recordNumb == 0) {
            return;
        }
        // Records store the first three team members' hero ids and levels, so the team must hold
        // at least three.
        CharacterInfos[] teamCharacterInfos = PlayerManager.instance.teamInfo.teamCharacterInfo;
        // Below 10 entries, the record is appended and saved under the next slot key; for example,
        // the fourth score goes to "Score3".
        if (adventureData.Count < 10) {
            AllAdventureRecordData record = new AllAdventureRecordData();
            record.Set(new int[] { teamCharacterInfos[0].hero_id, teamCharacterInfos[1].hero_id, teamCharacterInfos[2].hero_id },
                new int[] { teamCharacterInfos[0].level, teamCharacterInfos[1].level, teamCharacterInfos[2].level },
                recordNumb);
            record.Save(saveKey + adventureData.Count);
            adventureData.Add(record);

            HasNewRecord(type);
        } else {
            // At 10 entries, the new value must beat the last entry, which is overwritten in
            // place; the new-record mark shows only when it wins.
            int index = adventureData.Count - 1;
            if (recordNumb > adventureData[index].record_num) {
                adventureData[index].Set(new int[] { teamCharacterInfos[0].hero_id, teamCharacterInfos[1].hero_id, teamCharacterInfos[2].hero_id },
                    new int[] { teamCharacterInfos[0].level, teamCharacterInfos[1].level, teamCharacterInfos[2].level },
                    recordNumb);
                // The list is sorted best first (Pad_GamePlay), not in slot order: every slot is saved again from it.
                for (int i = 0; i < adventureData.Count; i++) {
                    adventureData[i].Save(saveKey + i);
                }

                HasNewRecord(type);
            }
        }
    }

    /// <summary>
    /// Type 1 reveals the NewRecord child under the distance text and type 2 the one under the
    /// score text; any other value does nothing.
    /// </summary>
    void HasNewRecord(int type) {
        if (type == 1) {
            Transform messageObj = distance_text.transform.Find("NewRecord");
            messageObj.gameObject.SetActive(true);
            // SetUpdate(true) runs the tween independently of Time.timeScale, so it animates even
            // while the game is paused, and OutElastic overshoots as it grows to 1.5.
            messageObj.DOScale(1.5f, 1.0f).SetUpdate(true).SetEase(Ease.OutElastic);
        }
        if (type == 2) {
            Transform messageObj = score_text.transform.Find("NewRecord");
            messageObj.gameObject.SetActive(true);
            messageObj.DOScale(1.5f, 1.0f).SetUpdate(true).SetEase(Ease.OutElastic);
        }

    }
}
