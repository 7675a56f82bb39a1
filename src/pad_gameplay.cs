/*
 * In-game HUD for a run: Awake makes it the single instance and caches child widgets, and Start
 * wires the clicks, fills the party head slots, may start the fighting tutorial and launches the
 * record-tracking coroutines. Each frame Update advances the distance ruler; in normal mode it
 * also drives the tutorial taps, refreshes the counters and HP bars, greys out dead heads and
 * charges skill cooldowns. Clicking a charged head resets that slot and starts the character's
 * skill. PlayerHeadStruct holds one slot's widgets and cooldown state, and the rest of the file
 * reads and writes it through its small setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UISpriteAnimationOthers;
using UnityEngine;
using UnityEngine.UI;

public class Pad_GamePlay : PadBase {
    //UI界面
    public Pad_Pause UI_Pause;
    public Pad_Resurrection UI_Resurrection;
    public Pad_BuySausage UI_BuySausage;
    public Pad_Calc UI_Calc;
    public Pad_Traning UI_Traning;
    public Pad_TraningCalc UI_TraningCalc;
    public GameObject AcquiredItem;
    public Pad_Shop UI_Shop;
    public Pad_Package UI_Package;

    //实体索引
    [HideInInspector]
    public Canvas mainCanvas;
    [HideInInspector]
    public Text coolDown;
    [HideInInspector]
    public Image injuredRed;//角色受击界面红屏提示

    //高分榜
    public Text[] highScoreText;
    /// <summary>
    /// Slot in the descending record list that the current score is measured against; the shown
    /// target is the entry one above it.
    /// </summary>
    int scoreIndex;
    /// <summary>
    /// Parsed back from the displayed record text on each poll, so the roll always starts from what
    /// is on screen.
    /// </summary>
    private int presentScore;

    //高距离榜
    public Text[] highDistanceText;
    int distanceIndex;
    private int presentDistance;

    private Button pause_button;

    //角色头像
    public PlayerHeadStruct[] playerHeadList;

    //引导
    private bool isInRect;
    private bool isIn;

    //静态加载
    public static Pad_GamePlay Instance = null;
    /// <summary>
    /// Static, so the drag start and end points are shared by every instance, and are reset to zero
    /// after each handled release.
    /// </summary>
    private static Vector3 s_start = Vector3.zero;
    private static Vector3 s_end = Vector3.zero;

    private bool isFarDistance;

    /// <summary>
    /// Three slots each for coin, food and score, filled from the first three IconList children in
    /// that order.
    /// </summary>
    private Text[] thing_value = new Text[3];
    private Text[] buff_value_per = new Text[3];

    /// <summary>
    /// The five ruler markers, ordered as found: DistanveImg5 first, down to DistanveImg1.
    /// </summary>
    public UnityEngine.RectTransform[] distanceObj = new UnityEngine.RectTransform[5];
    /// <summary>
    /// Distance value shown at each ruler slot; slot 0 is the highlighted current mark and slot 4
    /// the furthest.
    /// </summary>
    public int[] distanceNum = new int[5];
    //编辑器下距离赋值
    public UnityEngine.Vector2[] anchoredPosition = new UnityEngine.Vector2[5];
    /// <summary>
    /// Width of one ruler step; it starts at 100 and UpdateDistance widens it as distances grow.
    /// </summary>
    public int itemDis = -130;
    //两个距离位置之间的距离的数值差值
    public int disTick = 100;
    public int tmp_disTick = 100;

    /// <summary>
    /// Rotation tables: indexN[i] is the marker object placed in ruler slot i, so each table shifts
    /// the previous one left by one and moves the old slot-0 marker to slot 4.
    /// </summary>
    int[] index1 = new int[] { 0, 1, 2, 3, 4 };
    int[] index2 = new int[] { 1, 2, 3, 4, 0 };
    int[] index3 = new int[] { 2, 3, 4, 0, 1 };
    int[] index4 = new int[] { 3, 4, 0, 1, 2 };
    int[] index5 = new int[] { 4, 0, 1, 2, 3 };
    int[] index = new int[5];
    /// <summary>
    /// Which rotation table ModifyPosition uses next; it cycles 0 to 4.
    /// </summary>
    int changeIndex;
    /// <summary>
    /// Number of party slots; every head loop and the three SetPlayerHP calls assume three.
    /// </summary>
    private int battleMax = 3;

    /// <summary>
    /// A second copy is destroyed at once and returns before caching anything, so only the first
    /// instance ever holds widget references.
    /// </summary>
    protected override void Awake() {
        if (Instance == null)
            Instance = this;
        else {
            DestroyImmediate(gameObject);
            return;
        }
        mainCanvas = transform.parent.GetComponent<Canvas>();
        coolDown = transform.Find("CoolDown").GetComponent<Text>();
        injuredRed = transform.Find("InjuredRed").GetComponent<Image>();
        pause_button = transform.Find("PauseButton").GetComponent<Button>();
        Transform tr = transform.Find("IconList").transform;
        // IconList may have at most three children, since each one fills a slot of the
        // three-element arrays.
        for (int i = 0; i < tr.childCount; i++) {
            thing_value[i] = tr.GetChild(i).transform.Find("Value").GetComponent<Text>();
            buff_value_per[i] = tr.GetChild(i).transform.Find("Per").GetComponent<Text>();
        }
        playerHeadList = new PlayerHeadStruct[battleMax];
        // Child i of PlayerHeadList becomes slot i, which is also the index into
        // currentUseCharacters and teamCharacterInfo.
        for (int i = 0; i < battleMax; i++) {
            playerHeadList[i] = new PlayerHeadStruct();
            playerHeadList[i].background_button = transform.Find("PlayerHeadList").GetChild(i).GetComponent<Button>();
            playerHeadList[i].head_icon = transform.Find("PlayerHeadList").GetChild(i).transform.Find("Icon").GetComponent<Image>();
            playerHeadList[i].normal_progress = transform.Find("PlayerHeadList").GetChild(i).transform.Find("NarmalProgress").GetComponent<Image>();
            playerHeadList[i].normal_progress_time = transform.Find("PlayerHeadList").GetChild(i).transform.Find("NarmalProgress").GetComponentInChildren<Text>();
            playerHeadList[i].player_hp = transform.Find("PlayerHeadList").GetChild(i).GetComponentInChildren<Slider>();
            playerHeadList[i].ui_sprite_finish = transform.Find("PlayerHeadList").GetChild(i).transform.Find("CoolDownFinish").GetComponent<UISpriteAnimation>();
        }
        InitDistanceObj();

        UI_Package.packageIndex = GameAttribute.gameAttribute.packageIndex;
    }

    protected override void Start() {
        EventTriggerListener.Get(pause_button.gameObject).onClick = OnUIClick;
        // Head clicks and the tutorial only apply in normal mode; training hides the heads
        // instead.
        if (GlobalData.s_playMode == GlobalData.Mode_Normal) {
            foreach (var head in playerHeadList) {
                EventTriggerListener.Get(head.background_button.gameObject).onClick = OnUIClick;
            }
            InitBattleRoleHead();
            UI_Traning.ShowPad(false);
            // The fighting tutorial starts only when it is the current big step and has not yet
            // been used; movement is frozen until a tutorial step releases it.
            if (NoviceGuide.Instance.IsUnusedBigStep((int) TeachStepType.TEACH_FIGHTING - 1) &&
                NoviceGuide.Instance.GetBigTeachIndex() == TeachStepType.TEACH_FIGHTING) {
                NoviceGuide.Instance.OpenTeachIndex(NoviceGuide.Instance.GetTeachIndex());
                PlayerManager.instance.isTeachStopMove = true;
                StartCoroutine(CreateTeachObstacle());
            }
        }
        else if (GlobalData.s_playMode == GlobalData.Mode_Training) {
            HideInTraning();
        }

        CreateShopAndHide();

        // The record coroutines read index 0 as the top record and the last index as the lowest,
        // so they rely on these lists being in descending order after the sort.
        GlobalData.s_adventureScoreData.Sort();
        GlobalData.s_adventureDistanceData.Sort();

        StartCoroutine(UpDataHighScore()); 
        StartCoroutine(UpDataHighDistance());
    }

    //创建蚂蚁
    IEnumerator CreateMayi() {
        // Waits one second after the tap step, then opens the next tutorial hint and spawns enemy
        // 39001 sixty units ahead on the current road, freezing movement again.
        yield return new WaitForSeconds(1f);
        NoviceGuide.Instance.OpenTeachIndex(NoviceGuide.Instance.GetTeachIndex());
        EnemyManager.Instance.AddEnemy(39001, 0, new Vector3(0, 0, 60),
            InfiniteObjectGenerator.instance.currentRoad.itemParent.gameObject,
            InfiniteObjectGenerator.instance.currentRoad.inDirection.normalized);
        PlayerManager.instance.isTeachStopMove = true;
    }

    //检测创建障碍物
    IEnumerator CreateTeach() {
        // Polls once per frame, re-activating the first obstacles, until the player comes within
        // 15 units of one; then it opens the next hint and freezes movement.
        while (!NeerObstacle()) {
            CheckObstacle();
            yield return new WaitForEndOfFrame();
        }
        NoviceGuide.Instance.OpenTeachIndex(NoviceGuide.Instance.GetTeachIndex());
        PlayerManager.instance.isTeachStopMove = true;
    }

    //开始前创建障碍物
    IEnumerator CreateTeachObstacle() {
        // Spawns five obstacles 95 units ahead at x = -5, -2, 1, 4 and 7, after a short delay.
        yield return new WaitForSeconds(0.1f);
        Debug.Log("创建障碍物！！！！！");
        for (int i = 0; i < 5; i++) {
            InfiniteObjectGenerator.instance.currentRoad.CreateObstacle(79005,
                InfiniteObjectGenerator.instance.currentRoad.itemParent, new Vector3(-5 + 3 * i, 0, 95),
                InfiniteObjectGenerator.instance.currentRoad.inDirection.normalized);
        }
    }

    //检测障碍物和人物的距离
    private bool NeerObstacle() {
        // Only the first pooled mushroom obstacle is checked; both points have x = 0, so the
        // distance is just the gap along z, for example 12 units away counts as near.
        List<ObstacleBase> list = GameManager.Instance.infiniteObjectGenerator.ObstaclePool["obstacle_mushroom"];
        if (Vector2.Distance(new Vector2(0, list[0].transform.localPosition.z),
                new Vector2(0, PlayerManager.instance.transform.localPosition.z)) < 15) {
            return true;
        }
        return false;
    }

    //循环前五个障碍物 判断激活
    private void CheckObstacle() {
        // At most the first five obstacles on the road are forced active.
        for (int i = 0; i < InfiniteObjectGenerator.instance.currentRoad.curObstacleList.Count; i++) {
            if (i >= 5) {
                break;
            }
            if (!InfiniteObjectGenerator.instance.currentRoad.curObstacleList[i].gameObject.activeSelf) {
                InfiniteObjectGenerator.instance.currentRoad.curObstacleList[i].gameObject.SetActive(true);
            }
        }
    }

    //局内引导UI
    private void TeachUpdate() {
        // Runs only while the fighting tutorial is the active, unused big step; each branch below
        // handles one tutorial step index.
        if (!NoviceGuide.Instance.IsTeach()) {
            return;
        }
        if (NoviceGuide.Instance.GetBigTeachIndex() != TeachStepType.TEACH_FIGHTING) {
            return;
        }
        if (!NoviceGuide.Instance.IsUnusedBigStep((int) TeachStepType.TEACH_FIGHTING - 1)) {
            return;
        }
        // Step 19: a press that starts inside the hint rect and is released continues the
        // tutorial, resumes movement and schedules the enemy spawn.
        if (NoviceGuide.Instance.GetTeachIndex() == 19) {
            if (JFConst.TouchBegin()) {
                if (JFConst.isPointInRect(Input.mousePosition, NoviceGuide.Instance.GetRect())) {
                    isInRect = true;
                    s_start = Input.mousePosition;
                }
            }
            if (JFConst.TouchIng()) {
                if (isInRect) {
                    s_end = Input.mousePosition;
                }
            }
            if (JFConst.TouchEnd()) {
                if (isInRect) {
                    NoviceGuide.Instance.CallBackTeach(NoviceGuide.Instance.GetTeachIndex());
                    PlayerManager.instance.isTeachStopMove = false;
                    StartCoroutine(CreateMayi());
                    isInRect = false;
                    s_start = Vector3.zero;
                    s_end = Vector3.zero;
                }
            }
        }
        else if (NoviceGuide.Instance.GetTeachIndex() == 22) {
            // Step 22: any touch inside the rect continues and starts polling for the obstacle
            // approach.
            if (JFConst.TouchIng()) {
                if (JFConst.isPointInRect(Input.mousePosition, NoviceGuide.Instance.GetRect())) {
                    PlayerManager.instance.isTeachStopMove = false;
                    NoviceGuide.Instance.CallBackTeach(NoviceGuide.Instance.GetTeachIndex());
                    StartCoroutine(CreateTeach());
                }
            }
        }
        else if (NoviceGuide.Instance.GetTeachIndex() == 24) {
            if (JFConst.TouchBegin()) {
                if (JFConst.isPointInRect(Input.mousePosition, NoviceGuide.Instance.GetRect())) {
                    isInRect = true;
                    s_start = Input.mousePosition;
                }
            }
            if (JFConst.TouchIng()) {
                if (isInRect) {
                    s_end = Input.mousePosition;
                }
            }
            if (JFConst.TouchEnd()) {
                if (isInRect) {
                    // Step 24 accepts only a tap: a drag of under 10 pixels, such as 4, continues;
                    // a longer drag, such as 40, only clears the points and waits for another
                    // touch.
                    float dragDistance = Vector3.Distance(s_start, s_end);
                    if (dragDistance < 10) {
                        PlayerManager.instance.isTeachStopMove = false;
                        NoviceGuide.Instance.CallBackTeach(NoviceGuide.Instance.GetTeachIndex());
                        isInRect = false;
                    }
                    s_start = Vector3.zero;
                    s_end = Vector3.zero;
                }
            }
        }
        else if (NoviceGuide.Instance.GetTeachIndex() == 27) {
            // Step 27 continues and opens the next hint at once on a release inside the rect.
            if (JFConst.TouchEnd()) {
                if (JFConst.isPointInRect(Input.mousePosition, NoviceGuide.Instance.GetRect())) {
                    NoviceGuide.Instance.CallBackTeach(NoviceGuide.Instance.GetTeachIndex());
                    NoviceGuide.Instance.OpenTeachIndex(NoviceGuide.Instance.GetTeachIndex());
                }
            }
        }
        else if (NoviceGuide.Instance.GetTeachIndex() == 28) {
            // Step 28 is the last handled step and gives movement back to the player.
            if (JFConst.TouchEnd()) {
                if (JFConst.isPointInRect(Input.mousePosition, NoviceGuide.Instance.GetRect())) {
                    NoviceGuide.Instance.CallBackTeach(NoviceGuide.Instance.GetTeachIndex());
                    PlayerManager.instance.isTeachStopMove = false;
                }
            }
        }
    }

    /// <summary>
    /// The ruler updates in every mode; the heads, counters and tutorial only in normal mode.
    /// </summary>
    protected override void Update() {
        UpdateDistance();
        if (GlobalData.s_playMode == GlobalData.Mode_Normal) {
            TeachUpdate();
            UpdateThingsValue();
            SetPlayerHP(0);
            SetPlayerHP(1);
            SetPlayerHP(2);
            ChangeBattleRoleHead();
            Run_Normal();
            //更新士可狼技能
            PlayerSkill.Update_ShiKeLang();
        }
        else if (GlobalData.s_playMode == GlobalData.Mode_Training) {
            Run_Traning();
        }
    }

    private void OnUIClick(GameObject obj) {
        AudioManager.Instance.SoundPlay("sound_click");
        if(obj.name == "PauseButton") {
            UI_Pause.ShowPad(true);
            ShowPad(true);
        }

        if(obj.name == "Head1") {
            if (!obj.GetComponent<Button>().interactable) {
                return;
            }
            // A skill is refused while another one runs or while the player turns; anySkill is set
            // before the coroutine starts so a second click is blocked from the same frame.
            if (PlayerManager.instance.anySkill) {
                return;
            }
            if (PlayerManager.instance.isTurn) {
                return;
            }
            // Reset clears this slot's cooldown, so Run_Normal starts charging it again from zero.
            playerHeadList[0].Reset(GlobalData.s_playMode);
            PlayerManager.instance.anySkill = true;
            StartCoroutine(
                PlayerSkill.PlayerUseSkill(0, PlayerManager.instance.teamInfo.teamCharacterInfo[0]));
        }
        if(obj.name == "Head2") {
            if (!obj.GetComponent<Button>().interactable) {
                return;
            }
            if (PlayerManager.instance.anySkill) {
                return;
            }
            if (PlayerManager.instance.isTurn) {
                return;
            }
            playerHeadList[1].Reset(GlobalData.s_playMode);
            PlayerManager.instance.anySkill = true;
            StartCoroutine(
                PlayerSkill.PlayerUseSkill(1, PlayerManager.instance.teamInfo.teamCharacterInfo[1]));
        }
        if(obj.name == "Head3") {
            if (!obj.GetComponent<Button>().interactable) {
                return;
            }
            if (PlayerManager.instance.anySkill) {
                return;
            }
            if (PlayerManager.instance.isTurn) {
                return;
            }
            playerHeadList[2].Reset(GlobalData.s_playMode);
            PlayerManager.instance.anySkill = true;
            StartCoroutine(
                PlayerSkill.PlayerUseSkill(2, PlayerManager.instance.teamInfo.teamCharacterInfo[2]));
        }
    }

    //角色受伤红光显示效果
    public void PlayInjuredFlashRed() {
        // isIn blocks overlapping flashes; the fade runs alpha 0 to 1 over one second and back to
        // 0 over one second, and the completion callback clears isIn again.
        if (isIn) {
            return;
        }
        isIn = true;
        Color color = injuredRed.color;
        injuredRed.color = new Color(color.r, color.g, color.b, 0);
        Sequence sequence = DOTween.Sequence();
        Tweener showtween = injuredRed.DOFade(1, 1);
        Tweener hidetween = injuredRed.DOFade(0, 1);
        sequence.Append(showtween);
        sequence.Append(hidetween);
        sequence.OnComplete(() => isIn = !isIn);
    }

    //显示最高分
    IEnumerator UpDataHighScore() {
        // An empty record list hides the label and ends the coroutine.
        if (highScoreText[0].gameObject.activeSelf || GlobalData.s_adventureScoreData.Count == 0) {
            if (GlobalData.s_adventureScoreData.Count == 0) {
                highScoreText[0].gameObject.SetActive(false);
                yield break;
            }
        }
        // Starts by showing the lowest record as the first target to beat.
        scoreIndex = GlobalData.s_adventureScoreData.Count - 1;
        highScoreText[1].text = GlobalData.s_adventureScoreData[scoreIndex].record_num.ToString();
        //GlobalData.LastScore 最新分
        //GlobalData.s_adventureScoreData[GlobalData.s_adventureScoreData.Count - 1] 存储榜中的最新分
        while (highScoreText[0].gameObject.activeSelf) {
            if (GlobalData.LastScore > GlobalData.s_adventureScoreData[GlobalData.s_adventureScoreData.Count - 1].record_num) {
                // Leaves scoreIndex at the best rank the score beats. With records 500, 300, 100
                // and a score of 350, i = 2 and i = 1 match, so scoreIndex is 1 and the roll
                // target is the 500 entry.
                for (int i = GlobalData.s_adventureScoreData.Count - 1; i >= 0; i--) {
                    if (GlobalData.LastScore > GlobalData.s_adventureScoreData[i].record_num) {
                        scoreIndex = i;
                        //索引-1 是上一名
                    }
                }
                presentScore = Convert.ToInt32(highScoreText[1].text);
                // Beating the top record switches the label to the high-score title and rolls to
                // the top value.
                if (GlobalData.LastScore > GlobalData.s_adventureScoreData[0].record_num) {
                    highScoreText[0].text = "最高分:";
                    if (presentScore < GlobalData.s_adventureScoreData[0].record_num) {
                        StartCoroutine(TextRoll(highScoreText[0].transform, highScoreText[1], presentScore,
                            GlobalData.s_adventureScoreData[0].record_num));
                    }
                }
                else {
                    if (presentScore < GlobalData.s_adventureScoreData[scoreIndex - 1].record_num) {
                        StartCoroutine(TextRoll(highScoreText[0].transform, highScoreText[1], presentScore,
                            GlobalData.s_adventureScoreData[scoreIndex - 1].record_num));
                    }
                }
            }
            yield return new WaitForSeconds(1);
        }
    }
    //显示最长距离
    IEnumerator UpDataHighDistance() {
        // Same flow as the score tracker, using the distance records and GlobalData.Distance.
        if (highDistanceText[0].gameObject.activeSelf || GlobalData.s_adventureDistanceData.Count == 0) {
            if (GlobalData.s_adventureDistanceData.Count == 0) {
                highDistanceText[0].gameObject.SetActive(false);
                yield break;
            }
        }
        distanceIndex = GlobalData.s_adventureDistanceData.Count - 1;
        highDistanceText[1].text = GlobalData.s_adventureDistanceData[distanceIndex].record_num.ToString();
        //GlobalData.Distance 最新距离
        //GlobalData.s_adventureDistanceData[GlobalData.s_adventureDistanceData.Count - 1] 存储榜中的最新距离
        while (highDistanceText[0].gameObject.activeSelf) {
            if (GlobalData.Distance >
                GlobalData.s_adventureDistanceData[GlobalData.s_adventureDistanceData.Count - 1].record_num) {
                // Finds the best rank that the distance beats; the entry one above it becomes the
                // next target.
                for (int i = GlobalData.s_adventureDistanceData.Count - 1; i >= 0; i--) {
                    if (GlobalData.Distance > GlobalData.s_adventureDistanceData[i].record_num) {
                        distanceIndex = i;
                        //索引-1 是上一名
                    }
                }
                presentDistance = Convert.ToInt32(highDistanceText[1].text);
                if (GlobalData.Distance > GlobalData.s_adventureDistanceData[0].record_num) {
                    highDistanceText[0].text = "最远距离";
                    if (presentDistance < GlobalData.s_adventureDistanceData[0].record_num) {
                        StartCoroutine(TextRoll(highDistanceText[0].transform, highDistanceText[1], presentDistance,
                            GlobalData.s_adventureDistanceData[0].record_num));
                    }
                }
                else {
                    if (presentDistance < GlobalData.s_adventureDistanceData[distanceIndex - 1].record_num) {
                        StartCoroutine(TextRoll(highDistanceText[0].transform, highDistanceText[1], presentDistance,
                            GlobalData.s_adventureDistanceData[distanceIndex - 1].record_num));
                    }
                }
            }
            yield return new WaitForSeconds(1);
        }
        yield return null;
    }

    //文本滚动
    IEnumerator TextRoll(Transform trans, Text word, int minValue, int maxValue) {
        // The step is an integer division by 15 with a floor of 1: rolling 100 to 500 moves 26 per
        // frame, and the final value is always written exactly when the loop ends.
        trans.DOScale(1.2f, 0.2f);
        float roll_value = (maxValue - minValue) / 15;
        roll_value = roll_value < 1 ? 1 : roll_value;
        while (minValue < maxValue) {
            word.text = minValue.ToString();
            minValue += Convert.ToInt32(roll_value);
            yield return new WaitForEndOfFrame();
        }
        word.text = maxValue.ToString();
        trans.DOScale(1, 0.2f);
        yield return null;
    }

    //初始化玩家头像
    public void InitBattleRoleHead() {
        // Filled slots get the normal sprites, full HP, a blocked button and an empty cooldown
        // bar; empty slots are hidden, and Run_Normal skips hidden slots.
        for (int i = 0; i < battleMax; i++) {
            PlayerHeadStruct info = playerHeadList[i];
            if (GameAttribute.gameAttribute.currentUseCharacters[i] != null) {
                SetImageSprite(info.background_button.GetComponent<Image>(), GlobalData.s_normal_background);
                SetImageSprite(info.head_icon, GameAttribute.gameAttribute.currentUseCharacters[i].GetHeroAttribute().head_icon_name);
                SetImageSprite(info.player_hp.GetComponentInChildren<Image>(), GlobalData.s_normal_hp);
                info.SetModify(false);
                info.SetRoleHp(100);
                info.SetCanTouch(false);
                info.SetModeOpen(GlobalData.s_playMode);
            }
            else {
                info.SetFatherActive(false);
            }
        }
    }

    /// <summary>
    /// isModify makes the switch to the dead look run once per slot: a full HP bar, a full progress
    /// bar that hides itself, cleared timer text and a blocked button.
    /// </summary>
    private void ChangeBattleRoleHead() {
        for (int i = 0; i < battleMax; i++) {
            PlayerHeadStruct info = playerHeadList[i];
            if (GameAttribute.gameAttribute.currentUseCharacters[i] != null) {
                if (GameAttribute.gameAttribute.currentUseCharacters[i].isDead && !info.isModify) {
                    Image image = info.background_button.GetComponent<Image>();
                    SetImageSprite(image, GlobalData.s_die_background);
                    image.type = Image.Type.Sliced;
                    image.rectTransform.sizeDelta = new Vector2(112, 138);
                    SetImageSprite(info.head_icon, GlobalData.s_die_head_icon);
                    SetImageSprite(info.player_hp.GetComponentInChildren<Image>(), GlobalData.s_die_hp);
                    info.SetRoleHp(100);
                    info.SetProgessValue(info.normal_progress, 1, GlobalData.s_playMode);
                    info.SetSkillTime(0);
                    info.SetCanTouch(false);
                    info.SetModify(true);
                }
            }
        }
    }

    /// <summary>
    /// Cooldowns stop charging while the tutorial holds movement, and only alive characters with a
    /// non-zero level are charged.
    /// </summary>
    private void Run_Normal() {
        if (!GameAttribute.gameAttribute) {
            return;
        }
        if (PlayerManager.instance.isTeachStopMove) {
            return;
        }
        for (int i = 0; i < playerHeadList.Length; i++) {
            PlayerHeadStruct info = playerHeadList[i];
            if (info.GetFatherActive()) {
                if (!GameAttribute.gameAttribute.currentUseCharacters[i].isDead && GameAttribute.gameAttribute.currentUseCharacters[i].level != 0) {
                    int collect_time = GameAttribute.gameAttribute.currentUseCharacters[i].GetSkillCollDown();
                    // skill_time grows by the frame time; with a 10-second cooldown and 3.4
                    // seconds elapsed, the fill is 0.34 and the timer shows 7. Past the cooldown,
                    // the button is enabled and the finish animation plays once.
                    if (info.skill_time <= collect_time) {
                        info.skill_time += Time.deltaTime;
                        float value = info.skill_time / collect_time;
                        info.SetProgessValue(info.normal_progress, value, GlobalData.s_playMode);
                        info.SetSkillTime(collect_time - (int) info.skill_time);
                    }
                    else {
                        info.SetCanTouch(true);
                        info.PlayFinish();
                    }
                }
            }
        }
    }

    //技能冷却
    public void CoolDownImmediate() {
        // Sets each slot to its full cooldown; the next Run_Normal frame fills the bar and hides
        // it, and the frame after that enables the button.
        for (int i = 0; i < playerHeadList.Length; i++) {
            playerHeadList[i].skill_time = GameAttribute.gameAttribute.currentUseCharacters[i].GetSkillCollDown();
        }
    }

    /// <summary>
    /// The bar takes a 0 to 100 percent value, for example 30 of 120 HP gives 25; dead characters
    /// keep the full value set by ChangeBattleRoleHead.
    /// </summary>
    private void SetPlayerHP(int id) {
        if (GameAttribute.gameAttribute) {
            if (GameAttribute.gameAttribute.currentUseCharacters[id] != null) {
                if (!GameAttribute.gameAttribute.currentUseCharacters[id].isDead) {
                    CharacterInfos character = GameAttribute.gameAttribute.currentUseCharacters[id];
                    float HP_PERCENT = (float) character.GetHp() / (float) character.GetMaxHp() * 100;
                    playerHeadList[id].SetRoleHp(HP_PERCENT);
                }
            }
        }
    }

    private void UpdateThingsValue() {
        thing_value[0].text = MyMath.ThousandsFormat(GlobalData.Coin);
        thing_value[1].text = MyMath.ThousandsFormat(GlobalData.FoodProp);
        thing_value[2].text = MyMath.ThousandsFormat(GlobalData.LastScore);
        // Additions are read in hundredths of a percent: 1500 shows as +15%, and zero shows
        // nothing.
        if (BuffManager.coin_addition == 0) {
            buff_value_per[0].text = string.Empty;
        }
        else {
            buff_value_per[0].text = "+" + BuffManager.coin_addition * 0.01f + "%";
        }
        if (BuffManager.food_addition == 0) {
            buff_value_per[1].text = string.Empty;
        }
        else {
            buff_value_per[1].text = "+" + BuffManager.food_addition * 0.01f + "%";
        }
        if (BuffManager.score_addition == 0) {
            buff_value_per[2].text = string.Empty;
        }
        else {
            buff_value_per[2].text = "+" + BuffManager.score_addition * 0.01f + "%";
        }

    }

    //训练模式
    private void HideInTraning() {
        // Training shows no heads, counters, boss panel or record labels, and starts the ready-go
        // sequence.
        for (int i = 0; i < battleMax; i++) {
            playerHeadList[i].SetFatherActive(false);
        }
        transform.Find("IconList").gameObject.SetActive(false);
        Pad_BossUI.Instance.ShowPad(false);
        UI_Traning.StartReadyGo();
        highScoreText[0].gameObject.SetActive(false);
        highDistanceText[0].gameObject.SetActive(false);
    }

    private void Run_Traning() {
    }

    /// <summary>
    /// Each slot keeps the position its marker had in the layout, and the starting values are 0,
    /// 100, 200, 300 and 400. The first ModifyPosition leaves the values as they are and moves
    /// changeIndex on to 1.
    /// </summary>
    public void InitDistanceObj() {
        for (int i = 0; i < distanceObj.Length; i++) {
            distanceObj[i] =
                transform.Find("Distance").Find("DistanveImg" + (5 - i)).GetComponent<RectTransform>();
            distanceNum[i] = disTick * i;
            anchoredPosition[i] = distanceObj[i].anchoredPosition;
        }
        changeIndex = 0;
        index = index1;
        ModifyPosition(true);
    }
    
    //参数是第一次设置时为true  防止移动过渡
    private void ModifyPosition(bool isFirst = false) {
        // Picks the rotation so each marker moves one slot toward slot 0 and the old slot-0 marker
        // wraps to slot 4.
        if (changeIndex == 0) {
            index = index1;
        } else if (changeIndex == 1) {
            index = index2;

        } else if (changeIndex == 2) {
            index = index3;

        } else if (changeIndex == 3) {
            index = index4;
        }else if (changeIndex == 4) {
            index = index5;
        }

        for (int i = 0; i < distanceObj.Length; i++) {
            int j = index[i];
            if (i == 0) {
                distanceObj[j].GetComponent<Image>().color = Color.white;
                distanceObj[j].localScale = Vector3.one * 1.2f;
            }
            else {
                distanceObj[j].GetComponent<Image>().color = Color.grey;
                distanceObj[j].localScale = Vector3.one;
            }

            // The wrapped marker is snapped to y = 130 first, so it slides into slot 4 from there
            // instead of across the ruler; on the first setup it just tweens in place.
            if (i == 4) {
                if (!isFirst) {
                    distanceObj[j].anchoredPosition = new Vector2(anchoredPosition[i].x, 130);
                }
                distanceObj[j].DOAnchorPos(anchoredPosition[i], 0.2f);
            }
            else {
                distanceObj[j].DOAnchorPos(anchoredPosition[i], 0.2f);
            }
            
            //不是第一次
            if (!isFirst) {
                // Each slot's value grows by a step based on its own size: 100 below 10000, then
                // 1000, 10000 and 100000 at each further tenfold. So 0 to 400 becomes 100 to 500.
                if (distanceNum[i] >= 1000000) {
                    distanceNum[i] = distanceNum[i] + 100000;
                }else if (distanceNum[i] >= 100000) {
                    distanceNum[i] = distanceNum[i] + 10000;
                }else if (distanceNum[i] >= 10000) {
                    distanceNum[i] = distanceNum[i] + 1000;
                }else {
                    distanceNum[i] = distanceNum[i] + 100;
                }
            }
            
            distanceObj[j].GetComponentInChildren<Text>().text = ValueChange(distanceNum[i]);
        }
        changeIndex++;
        if (changeIndex > 4) {
            changeIndex = 0;
        }
    }

    /// <summary>
    /// At most one shift per frame; the threshold is the current mark plus disTick, so at 100 with
    /// disTick 100 the shift comes at distance 200. disTick widens to match slot 0's value before
    /// shifting.
    /// </summary>
    public void UpdateDistance() {
        if (GlobalData.Distance >= distanceNum[0] + disTick) {
            if (distanceNum[0] >= 1000000) {
                disTick = 100000;
            }else if (distanceNum[0] >= 100000) {
                disTick = 10000;
            }else if (distanceNum[0] >= 10000) {
                disTick = 1000;
            }
            ModifyPosition();
        }
    }

    /// <summary>
    /// Below 10000 the value is shown as it is; above that it is rounded to thousands or millions
    /// with round-half-to-even, so 12500 gives 12K, 13500 gives 14K and 1500000 gives 2M.
    /// </summary>
    public string ValueChange(int num) {
        string str = num.ToString();
        //1万大于10000
        if (num >= 10000) {
            str = Convert.ToInt32(num / 1000f) + "K";
            if (num >= 1000000) {
                str = Convert.ToInt32(num / 1000000f) + "M";
            }
        }
        return str;
    }
    
    //商店
    private void CreateShopAndHide() {

    }
}

/// <summary>
/// One party slot's widgets plus its cooldown state; skill_time counts the seconds charged since
/// the last reset.
/// </summary>
public class PlayerHeadStruct {
    public Button background_button;
    public Image head_icon;
    public Image normal_progress;
    public Text normal_progress_time;
    public Slider player_hp;
    public float skill_time;
    public bool isPlayeCDFinish;
    public UISpriteAnimation ui_sprite_finish;

    public float energy_value;
    public int energy_level;

    public bool isModify;

    /// <summary>
    /// A new slot starts at energy level 1 with both flags cleared; the widget fields are filled in
    /// by Pad_GamePlay.Awake after construction.
    /// </summary>
    public PlayerHeadStruct() {
        energy_level = 1;
        isModify = false;
        isPlayeCDFinish = false;
        if (ui_sprite_finish != null) {
            ui_sprite_finish.Rewind(delegate {
                ui_sprite_finish.gameObject.SetActive(false);
            });
        }
    }

    public void SetFatherActive(bool isTrue) {
        background_button.gameObject.SetActive(isTrue);
    }

    public void SetModify(bool isTrue) {
        isModify = isTrue;
    }

    public void SetRoleHp(float hp_per = 100) {
        player_hp.value = hp_per;
    }

    /// <summary>
    /// Zero or less clears the text, so a finished cooldown shows no number.
    /// </summary>
    public void SetSkillTime(float time) {
        if (time>0) {
            normal_progress_time.text = time.ToString();
        } else {
            normal_progress_time.text = string.Empty;
        }
    }

    public bool GetFatherActive() {
        return background_button.gameObject.activeSelf;
    }

    public void SetCanTouch(bool touch) {
        background_button.interactable = touch;
    }
    
    /// <summary>
    /// Shows the cooldown bar with an empty fill.
    /// </summary>
    public void SetModeOpen(int mode) {
        normal_progress.gameObject.SetActive(true);
        normal_progress.fillAmount = 0;
    }

    /// <summary>
    /// In normal mode a bar that reaches 1 hides itself, uncovering the ready head.
    /// </summary>
    public void SetProgessValue(Image progress, float value, int mode) {
        progress.fillAmount = value;
        if (GlobalData.Mode_Normal == mode) {
            if (value >= 1) {
                progress.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// In normal mode the cooldown restarts from zero with an empty bar; in every mode the button
    /// is blocked and the finish animation is armed again.
    /// </summary>
    public void Reset(int mode) {
        if (GlobalData.Mode_Normal == mode) {
            normal_progress.gameObject.SetActive(true);
            skill_time = 0f;
            normal_progress.fillAmount = 0;
            normal_progress_time.text = string.Empty;
        }
        SetCanTouch(false);
        isPlayeCDFinish = false;
    }

    /// <summary>
    /// isPlayeCDFinish keeps the finish animation to one play per cooldown, although Run_Normal
    /// calls this every frame once charged; the animation hides itself when it ends.
    /// </summary>
    public void PlayFinish() {
        if (!isPlayeCDFinish) {
            ui_sprite_finish.gameObject.SetActive(true);
            ui_sprite_finish.Rewind(delegate {
                ui_sprite_finish.gameObject.SetActive(false);
            });
            isPlayeCDFinish = true;
        }
    }
}
