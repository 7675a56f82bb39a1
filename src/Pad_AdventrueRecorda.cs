/*
 * Shows the adventure leaderboard. Each time the pad is enabled, it rebuilds a scrolling list from
 * GlobalData.s_adventureScoreData, and the score and distance buttons rebuild it from the list
 * they select. Awake looks up the buttons and the scroll Content by child name, and Start binds
 * all three buttons to OnUIClick. SetInfos clears the old rows, resizes the content and creates
 * one AdventrueRecordm row per record.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FyberPlugin;

public class Pad_AdventrueRecorda : PadBase {
    private Button scoreButton;
    private Button distanceButton;
    private Button cancalButton;
    private Transform targetParent;
    public enum RecordKinds { 
        RECORD_SCORE = 1, 
        RECORD_DISTANCE =2 
    }
    private RecordKinds recordKind =RecordKinds.RECORD_SCORE;
    protected override void Awake() {
        base.Awake();
        // Child names must match the names that OnUIClick compares against, because clicks are
        // told apart only by GameObject name.
        this.scoreButton = this.transform.Find("ScoreButton").GetComponent<Button>();
        this.distanceButton = this.transform.Find("DistanceButton").GetComponent<Button>();
        this.cancalButton = this.transform.Find("CancalButton").GetComponent<Button>();
        this.targetParent = this.transform.Find("ScrollView").Find("Viewport").Find("Content").transform;
    }
    protected override void Start() {
        EventTriggerListener.Get(scoreButton.gameObject).onClick = OnUIClick;
        EventTriggerListener.Get(distanceButton.gameObject).onClick = OnUIClick;
        EventTriggerListener.Get(cancalButton.gameObject).onClick = OnUIClick;
    }
    protected override void OnEnable() {
        base.OnEnable();
        // Resets to the score view every time the pad is shown, whatever tab was open before.
        SetInfos(RecordKinds.RECORD_SCORE);
    }
    protected override void Update() {

    }
    public void OnUIClick(GameObject go) {
        AudioManager.Instance.SoundPlay("sound_click");

        if (go.name == "ScoreButton") {
            SetInfos(RecordKinds.RECORD_SCORE);
        }
        if (go.name == "DistanceButton") {
            SetInfos(RecordKinds.RECORD_DISTANCE);
        }
        if (go.name == "CancalButton") {
            ShowPad(false);
        }

    }
    public void SetInfos(RecordKinds key) {
        // Both lists are sorted on every call with the records' default comparison, so the rank
        // shown as i + 1 follows that order.
        GlobalData.s_adventureScoreData.Sort();
        GlobalData.s_adventureDistanceData.Sort();
        // Unity defers Destroy to the end of the frame, so childCount and the GetChild indices
        // stay stable while this loop walks the old rows.
        for (int i = 0; i < targetParent.childCount; i++) {
            GameObject.Destroy(targetParent.GetChild(i).gameObject);
        }
        if (key == RecordKinds.RECORD_SCORE) {
            // The selected kind's button stays interactable at full scale, and the other button is
            // made non-interactable and shrunk to 0.8.
            this.scoreButton.interactable = true;
            this.scoreButton.transform.localScale = Vector3.one;

            this.distanceButton.interactable = false;
            this.distanceButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            // Content height is 159 per row at a fixed width of 750, so 7 records give 750 x 1113
            // and an empty list gives height 0.
            targetParent.GetComponent<RectTransform>().sizeDelta = new Vector2(750,159*GlobalData.s_adventureScoreData.Count);
            for (int i = 0; i < GlobalData.s_adventureScoreData.Count; i++) {
                AdventrueRecordm adventrueRecord = LoadTools.CreateUIPrefab("UIPrefabs/AdventrueRecordm", Vector2.zero, targetParent.gameObject).GetComponent<AdventrueRecordm>();
                adventrueRecord.ShowInfos(i + 1, GlobalData.s_adventureScoreData[i].hero_id, GlobalData.s_adventureScoreData[i].hero_evel, GlobalData.s_adventureScoreData[i].record_num, key);
            }
        } else if (key == RecordKinds.RECORD_DISTANCE) {
            this.scoreButton.interactable = false;
            this.scoreButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            this.distanceButton.interactable = true;
            this.distanceButton.transform.localScale = Vector3.one;

            targetParent.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 159 * GlobalData.s_adventureDistanceData.Count);
            for (int i = 0; i < GlobalData.s_adventureDistanceData.Count; i++) {
                AdventrueRecordm adventrueRecord = LoadTools.CreateUIPrefab("UIPrefabs/AdventrueRecordm", Vector2.zero, targetParent.gameObject).GetComponent<AdventrueRecordm>();
                adventrueRecord.ShowInfos(i + 1, GlobalData.s_adventureDistanceData[i].hero_id, GlobalData.s_adventureDistanceData[i].hero_evel, GlobalData.s_adventureDistanceData[i].record_num, key);
            }
        }
    }
}
