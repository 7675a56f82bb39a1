/*
 * One row of the pre-battle pet choice (prefab UIPrefabs/petChooseItem): the pet's icon and level,
 * and chosenBtn marking the chosen row. A click chooses it in Pad_Prewarprops.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoosePetItem : MonoBehaviour
{
    public Image icon;
    public Text Lv;
    public GameObject chosenBtn;
    [HideInInspector]
    public PetData data;

    void Awake()
    {
        EventTriggerListener.Get(gameObject).onClick = OnClick;
    }

    public void setView(PetData petData)
    {
        data = petData;
        PadBase.SetImageSprite(icon, data.icon_rolecard);
        Lv.text = PetManager.GetPetLv(data.pet_index) + "级";
        chosenBtn.SetActive(false);
    }

    void OnClick(GameObject go)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        Pad_Prewarprops.Instance.petItemOnClick(this);
    }
}
