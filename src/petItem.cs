/*
 * A pet list entry that shows an icon, a level label and a selected or unselected look. A click
 * plays a sound, passes the entry to Pad_Pet and then marks it selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class petItem : MonoBehaviour
{
    public Image icon;
    public Text Lv;
    public GameObject SelectedImg;
    public GameObject UnselectedImg;
    public GameObject UnlockTx;
    //点击设置选中的样式
    public void setSelected(bool selected)
    {
        if (selected)
        {
            SelectedImg.SetActive(true);
            UnselectedImg.SetActive(false);
        }
        else
        {
            SelectedImg.SetActive(false);
            UnselectedImg.SetActive(true);
        }
    }
    //设置宠物等级
    public void SetLv(int level)
    {
        // Level 0 is shown as 1, so the label reads "1/99".
        if (level == 0) { level = 1;}
        Lv.text = "<color=#909b01> " + level + "</color><color=#b65a27>/99 级</color>";
    }

    public void OnClick()
    {
        AudioManager.Instance.SoundPlay("sound_click");
        // Pad_Pet handles the click before this entry switches to its selected look.
        Pad_Pet.Instance.PetItemOnClick(this);
        setSelected(true);
    }
}
