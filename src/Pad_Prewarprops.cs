/*
 * Runs the pre-battle screen where the player selects one prop slot, sees the heroes in use and
 * the battle pets, and fills pet slots through a pop-up chooser. Awake loads the type-0 shop
 * entries behind the prop slots and hooks each prop button with its array index as key. OnEnable
 * resets the used-ID list, initialises the prop items and redraws heroes and pets. OnClikeAddPet
 * records the target slot before InitChoosePet rebuilds the chooser list, and SureFeed commits the
 * pick through SetPetInTeam, which redraws via ShowAttribute. UseAndStart turns owned props into
 * GlobalData.WarPropID entries and spends one of each.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class Pad_Prewarprops : PadBase
{

    public GameObject[] m_buttonObj;
    public GameObject[] buttonobj;


    public PreItem[] items;

    /// <summary>
    /// Shop entries of item type 0; slot i of items and of GlobalData.WarPropID maps to
    /// preproDatas[i].
    /// </summary>
    ShopData[] preproDatas;

    public RectTransform[] nest;
    public Image[] PetChooseBtn_avatar;
    public Image[] PetChooseBtn_Bg;


    int index;

    /// <summary>
    /// Holds each ID at most once: AddUseIDToList skips duplicates, RemoveUseIDFromList ignores
    /// missing IDs, and OnEnable empties it.
    /// </summary>
    List<int> useIDList = new List<int>();

    /// <summary>
    /// Set in Awake to the latest instance, so other code can reach the panel without a reference.
    /// </summary>
    public static Pad_Prewarprops Instance = null;

    #region 宠物选择界面属性
    public GameObject PetchooseView;
    public RectTransform contentTrans;

    GameObject petChooseItem;

    /// <summary>
    /// Team slot the chooser was opened for; InitChoosePet reads it to preselect and SetPetInTeam
    /// writes the pet there.
    /// </summary>
    int addPetBtnIndex;

    /// <summary>
    /// Pet highlighted in the chooser, or null when nothing is picked; SureFeed only commits when
    /// it is set.
    /// </summary>
    ChoosePetItem NowChooseItem;

    List<ChoosePetItem> PetchooseItemList = new List<ChoosePetItem>();
    #endregion

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        preproDatas = DataBase.Instance.GetShopDataByItemType(0);

        petChooseItem = Resources.Load("UIPrefabs/petChooseItem") as GameObject;


        for (int i = 0; i < m_buttonObj.Length; i++)
        {
            // The loop index is stored as the button's key, and OnUIClick reads it back to know
            // which slot was clicked.
            EventTriggerListener.Get(m_buttonObj[i]).OnClick(OnUIClick, i);
        }
    }

    protected override void OnEnable()
    {
        useIDList.Clear();
        InitAll();

        ShowAttribute(GameAttribute.gameAttribute.allCharacters[index]);
    }

    public void InitAll()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Slots beyond the loaded shop entries are left uninitialised.
            if (i < preproDatas.Length)
            {
                items[i].Init(preproDatas[i].commodity_IndexID);
            }
        }
    }

    public void AddUseIDToList(int id)
    {
        if (!useIDList.Contains(id))
        {
            useIDList.Add(id);
        }
    }

    public void RemoveUseIDFromList(int id)
    {
        if (useIDList.Contains(id))
        {
            useIDList.Remove(id);
        }
    }

    public void ShowAttribute(CharacterInfos hero)
    {
        for (int i = 0; i < nest.Length; i++)
        {
            // Each nest slot i shows currentUseCharacters[i], so that list must have at least
            // nest.Length entries.
            SetImageSprite(nest[i].transform.FindChild("Nest").GetComponent<Image>(), GameManager.Instance.gameAttribute.currentUseCharacters[i].headIconName);
            nest[i].transform.FindChild("numb").GetComponent<Text>().text = GameManager.Instance.gameAttribute.currentUseCharacters[i].level + "级";
        }

        var team = PetManager.GetPetBattleTeam();

        int petBtnIndex = 0;

        foreach (var item in team)
        {
            // An IndexId of 0 marks an empty team slot: it gets the empty background and a hidden
            // avatar; any other ID shows that pet's card icon.
            if (item.IndexId == 0)
            {
                SetImageSprite(PetChooseBtn_Bg[petBtnIndex], "img_petup1");
                PetChooseBtn_avatar[petBtnIndex].gameObject.SetActive(false);
            }
            else
            {
                SetImageSprite(PetChooseBtn_Bg[petBtnIndex], "img_petup2");
                PetChooseBtn_avatar[petBtnIndex].gameObject.SetActive(true);
                SetImageSprite(PetChooseBtn_avatar[petBtnIndex], DataBase.Instance.GetPetDataByIndex(item.IndexId).icon_rolecard);
            }

            // Team position and button index advance together, so the PetChooseBtn arrays need one
            // entry per team position.
            petBtnIndex++;
        }
    }

    //点击加号弹出选择界面
    public void OnClikeAddPet(int index)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        // Recorded before InitChoosePet, which uses it to preselect the pet already in that slot.
        addPetBtnIndex = index;
        PetchooseView.SetActive(true);
        InitChoosePet();
    }


    public void SureFeed()
    {
        AudioManager.Instance.SoundPlay("sound_click");

        if (NowChooseItem != null)
        {
            SetPetInTeam(NowChooseItem);
        }

        PetchooseView.SetActive(false);
    }

    public void CancelFeed()
    {
        AudioManager.Instance.SoundPlay("sound_click");
        // Cancel leaves the team unchanged and drops the highlighted pet.
        NowChooseItem = null;
        PetchooseView.SetActive(false);
    }

    public void UseAndStart()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // A slot is armed only if its shop entry exists and the player owns at least one; e.g.
            // three items, two shop entries and stock of the first only give WarPropID [entry 0's
            // Prop_ID01, -1, -1].
            if (i < preproDatas.Length && PlayerData.GetInstance().PrewarProps.GetItemCount(preproDatas[i].commodity_IndexID) > 0)
            {
                GlobalData.WarPropID[i] = preproDatas[i].Prop_ID01;
                PlayerData.GetInstance().PrewarProps.ReduceConumableCount(preproDatas[i].commodity_IndexID, 1);
            }
            else
            {
                // -1 marks a slot with no prop for the battle; WarPropID needs at least
                // items.Length entries.
                GlobalData.WarPropID[i] = -1;
            }
        }

        // Persists the reduced stock once, after every slot is processed.
        PlayerData.GetInstance().PrewarProps.SaveItemData();

        for (int i = 0; i < m_buttonObj.Length; i++)
        {
            // Registers the same index-keyed click handlers as Awake.
            EventTriggerListener.Get(m_buttonObj[i]).OnClick(OnUIClick, i);
        }
    }

    void OnUIClick(GameObject obj)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        int index = EventTriggerListener.GetKey(obj);
        ChooseOnce(index);
    }

    public void ChooseOnce(int index)
    {
        // The button matching index shows Buy_Image, stops receiving raycasts so it can't be
        // clicked again and reveals its buttonobj partner; every other button is reset, so
        // buttonobj must be at least as long as m_buttonObj.
        for (int i = 0; i < m_buttonObj.Length; i++)
        {
            if (index == i)
            {
                m_buttonObj[i].transform.FindChild("Buy_Image").gameObject.SetActive(true);
                m_buttonObj[i].transform.GetComponent<Image>().raycastTarget = false;
                buttonobj[i].transform.gameObject.SetActive(true);
            }
            else
            {
                m_buttonObj[i].transform.FindChild("Buy_Image").gameObject.SetActive(false);
                m_buttonObj[i].transform.GetComponent<Image>().raycastTarget = true;
                buttonobj[i].transform.gameObject.SetActive(false);
            }
        }

        // Advances the tutorial after the pick and, while the tutorial is in its battle stage,
        // reopens the current teach step.
        NoviceGuide.Instance.CallBackTeach(NoviceGuide.Instance.GetTeachIndex());

        if (NoviceGuide.Instance.GetBigTeachIndex() == TeachStepType.TEACH_BATTLE)
        {
            NoviceGuide.Instance.OpenTeachIndex(NoviceGuide.Instance.GetTeachIndex());
        }
    }

    public void Quit(GameObject panel)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        panel.SetActive(false);
    }

    public void EffectTouchDown(GameObject go)
    {
        // Plays the feedback effect for 0.5 only when both the child and its EffectDisable
        // component exist.
        if (go.transform.Find("tx_anniufankui_goumai"))
        {
            EffectDisable ef = go.transform.Find("tx_anniufankui_goumai").GetComponent<EffectDisable>();
            if (ef)
            {
                ef.PlayEffect(0.5f);
            }
        }
    }


    #region ****************PetChooseView*************
    /// <summary>
    ///  初始化宠物选择界面
    /// </summary>
    void InitChoosePet()
    {
        var petDatas = DataBase.Instance.PetDatas;

        NowChooseItem = null;

        // Removes old entries back to front so RemoveAt never shifts an index still to be visited.
        for (int i = PetchooseItemList.Count - 1; i >= 0; i--)
        {
            Destroy(PetchooseItemList[i].gameObject);
            PetchooseItemList.RemoveAt(i);
        }


        foreach (PetData data in petDatas)
        {
            // Only pets at level 1 or above are listed.
            if (PetManager.GetPetLv(data.pet_index) >= 1)
            {
                GameObject obj = Instantiate(petChooseItem);
                obj.transform.SetParent(contentTrans);

                // Scale and position are reset after SetParent so the item sits at the content's
                // origin at unit scale.
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;

                ChoosePetItem petItem = obj.GetComponent<ChoosePetItem>();

                petItem.setView(data);

                PetchooseItemList.Add(petItem);
            }
        }

        // If the target slot already holds a pet, its entry is marked and preselected, so
        // confirming without a click keeps it.
        int petIndex = PetManager.GetPetBattleTeamByPos(addPetBtnIndex).IndexId;
        if (petIndex != 0)
        {
            foreach (var item in PetchooseItemList)
            {
                if (item.data.pet_index == petIndex)
                {
                    item.chosenBtn.SetActive(true);
                    NowChooseItem = item;
                }
            }
        }


        RefreshListMaskArea(PetchooseItemList.Count);
    }


    void RefreshListMaskArea(int count)
    {
        // Content grows only past three items: for count 5, sizeDelta becomes (0, 340) and y
        // becomes 2 * -170 / 2 = -170; one to three items reset to zero, and zero items closes the
        // chooser and shows a confirm dialog instead.
        if (count == 1)
        {
            contentTrans.sizeDelta = Vector2.zero;
            contentTrans.transform.localPosition = Vector3.zero;
        }
        else if (count > 3)
        {
            contentTrans.sizeDelta = new Vector2(0, (count - 3) * 170);
            contentTrans.transform.localPosition = new Vector3(0, (count - 3) * -170 / 2, 0);
        }
        else if (count == 0)
        {
            PetchooseView.SetActive(false);
            Pad_ConfirmDialog alertTemp = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
            string content = "宠物未解锁!";
            alertTemp.ShowConfirm(string.Empty, content, "确定", null);
        }
        else
        {
            contentTrans.sizeDelta = Vector2.zero;
            contentTrans.transform.localPosition = Vector3.zero;
        }

    }


    void SetPetInTeam(ChoosePetItem scripts)
    {
        var curBattleTeam = PetManager.GetPetBattleTeam();
        int index = 0;

        foreach (var item in curBattleTeam)
        {
            // Clears every slot already holding this pet so it ends up only in the target slot;
            // e.g. moving a pet from slot 0 to slot 2 empties slot 0 first.
            if (item.IndexId == scripts.data.pet_index)
            {
                PetManager.SetPetBattleTeam(0, index);
            }
            index++;
        }

        PetManager.SetPetBattleTeam(scripts.data.pet_index, addPetBtnIndex);


        // this.index is the field; the local index above shadows it.
        ShowAttribute(GameAttribute.gameAttribute.allCharacters[this.index]);

    }

    public void petItemOnClick(ChoosePetItem scripts)
    {
        // Single selection: every chosen marker is cleared before the clicked one is shown.
        NowChooseItem = scripts;
        foreach (var item in PetchooseItemList)
        {
            item.chosenBtn.SetActive(false);
        }

        scripts.chosenBtn.SetActive(true);
    }

    #endregion
}
