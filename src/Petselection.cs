/*
 * Shows a pet's card image and two skill descriptions. Init loads the pet record only on its first
 * call, so later calls with another index keep the first pet shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Petselection : MonoBehaviour
{
    PetData petdata;
    public Text Skill_1;
    public Text Skill_2;
    public Image Pet;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init(int commodity_IndexID)
    {
        if (petdata == null)
        {
            petdata = DataBase.Instance.GetPetDataByIndex(commodity_IndexID);
            PadBase.SetImageSprite(Pet, petdata.icon_rolecard);
            Skill_1.text = petdata.pet_describe01;
            Skill_2.text = petdata.pet_describe02;
        }
    } 
}
