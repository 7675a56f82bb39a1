/*
 * A two-button pad: OK passes 50 to PlayerData.SetDiamond, reports a diamond event to
 * TalkingDataManager and closes the pad, while Back just closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pad_BuySausage : PadBase
{
    Button ok_button;
    Button back_button;
    protected override void Awake()
    {
        // Buttons are found by child name, and OnUIClick tells them apart by the same names.
        ok_button = transform.Find("OKButton").GetComponent<Button>();
        back_button = transform.Find("BackButton").GetComponent<Button>();
    }
    protected override void Start()
    {
        EventTriggerListener.Get(ok_button.gameObject).onClick = OnUIClick;
        EventTriggerListener.Get(back_button.gameObject).onClick = OnUIClick;
    }
    void OnUIClick(GameObject obj)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        if (obj.name == "OKButton")
        {
            PlayerData.GetInstance().SetDiamond(50);
            TalkingDataManager.Instance.OnEvent(ItemType.diamond, 50, -1, "购买钻石");
            ShowPad(false);
        }
        if (obj.name == "BackButton")
        {
            ShowPad(false);
        }



    }
}
