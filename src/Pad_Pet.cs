/*
 * Shows the pet screen: one card per PetData, plus the selected pet's model, skill texts, fragment
 * count and unlock/upgrade button. Each enable rebuilds the cards, selects the first pet and shows
 * it. A card click moves ItemChooseIndex and nowPetData, then reruns ShowAttribute and
 * ShowPetModel. nowLvData, looked up from the pet index and its current level, drives the fragment
 * display, button look and cost. Onupgrade spends fragments and plays effects, or offers a
 * fragment purchase when too few are owned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class Pad_Pet : PadBase
{
    /// <summary>
    /// The pet instance now on display; ShowPetModel destroys it before creating the next one.
    /// </summary>
    GameObject model;   //宠物模型
    public GameObject PetModelParent;
    public GameObject Game;
    public Text Name;
    public Text Skilldescription1;
    public Text Skilldescription2;
    public Text Petdescription;
    public Text ChipNum;
    public Image ChipImg;
    public GameObject LockBtn;
    public Image lockImg;//ui图集，lock按钮下的图片
    public Image lockChipImg;
    public Text lockChipNum;
    /// <summary>
    /// Effect prefab loaded in Awake and instantiated by createUpgradeTx.
    /// </summary>
    GameObject tx_chongwushengji;

    PetData[] petDatas;  //所有宠物
    public RectTransform ListParentTras;

    /// <summary>
    /// Index into both petItemList and DataBase.Instance.PetDatas; cards are built in PetDatas
    /// order, so one index means the same pet in both.
    /// </summary>
    int ItemChooseIndex;  //选中的Item

    Image[] LockImage;
    Text[] LockText;

    RectTransform contentTrans;

    PetData nowPetData;   //宠物档案 
    LevelUpData nowLvData; //升级条目
    GameObject petItemGO;

    List<petItem> petItemList = new List<petItem>();

    /// <summary>
    /// Set in Awake, so Instance refers to the most recently awakened pet pad.
    /// </summary>
    static Pad_Pet _instance;
    public  static Pad_Pet Instance
    {
        get
        {
            return _instance;
        }
    }

    protected override void Awake()
    {
        _instance = this;
        petDatas = DataBase.Instance.PetDatas;
        //Item的挂载
        petItemGO = Resources.Load("UIPrefabs/petItem") as GameObject;
        //宠物升级特效
        tx_chongwushengji = Resources.Load("UIEffectPrefabs/tx_chongwushengji xiugai") as GameObject;

        //升级和开启按钮 相关
        LockImage = LockBtn.GetComponentsInChildren<Image>();
        // Collected once. RefreshLockBtn switches their materials between grey and default.
        LockText = LockBtn.GetComponentsInChildren<Text>();
        contentTrans = ListParentTras.GetComponent<RectTransform>();
        base.Awake();
    }

    protected override void OnEnable()
    {
        // base.OnEnable is not called. petDatas must be non-empty, because the first pet is always
        // selected here.
        nowPetData = petDatas[0];
        InitView();
        petItemList[0].setSelected(true);
        ItemChooseIndex = 0;
        ShowAttribute();
        ShowPetModel();

        // The pet tutorial is opened only while the guide reports that step as unused.
        if (NoviceGuide.Instance.IsUnusedBigStep((int)TeachStepType.TEACH_PET - 1))
            NoviceGuide.Instance.OpenTeachIndex(29);
     }

    /// <summary>
    /// 给出item。填充列表
    /// </summary>
    public void InitView()
    {
        // Removing from the end keeps RemoveAt from shifting entries that have not been visited
        // yet.
        for (int i = petItemList.Count - 1; i >= 0; i--)
        {
            Destroy(petItemList[i].gameObject);
            petItemList.RemoveAt(i);
        }
        foreach (PetData p in petDatas)
        {
            GameObject card = Instantiate(petItemGO);
            card.transform.SetParent(ListParentTras.transform);
            card.transform.localScale = Vector3.one;
            card.transform.localPosition = Vector3.one;
            petItem item = card.GetComponent<petItem>();
            //设置图标
            SetImageSprite(item.icon,p.icon_rolecard);
            //设置等级
            item.SetLv(PetManager.GetPetLv(p.pet_index));

            // Level 0 means locked. Every Image is greyed, but only Texts whose name equals
            // lockChipNum's name are. Each component gets its own new Material.
            if (PetManager.GetPetLv(p.pet_index) == 0)
            {
                Image[] imgs = card.GetComponentsInChildren<Image>();
                foreach (Image img in imgs)
                {
                    img.material = new Material(Shader.Find("UI/Default Grey"));
                }
                Text[] texts = card.GetComponentsInChildren<Text>();

                foreach(Text t in texts)
                {
                    if(t.name.Equals(lockChipNum.name))
                    {
                        t.material = new Material(Shader.Find("UI/Default Grey"));
                    }
                }
            }
            //未点击状态
            item.setSelected(false);
            //添加到宠物列表
            petItemList.Add(item);
        }
        // Each card beyond five widens the scroll content by 200, and the content is shifted by
        // half that width. For example, 8 pets give width 600 and x 300 (integer arithmetic).
        if (petItemList.Count > 5)
        {
            contentTrans.sizeDelta = new Vector2((petItemList.Count - 5) * 200, 0);
            contentTrans.localPosition = new Vector3((petItemList.Count - 5) * 200 / 2, 0, 0);
        }
        else
        {
            contentTrans.sizeDelta = Vector2.zero;
            contentTrans.localPosition = Vector2.zero;
        }
    }

    //点击item按钮时查看宠物属性档    nowPetData
    public void ShowAttribute()
    {
        // Looked up from the stored level, so nowLvData describes the pet as it is now.
        nowLvData = DataBase.Instance.GetLevelUpDataByLevel(nowPetData.pet_index, PetManager.GetPetLv(nowPetData.pet_index));

        //根据等级计算属性
        if (nowLvData.level == 0)
        {
            // At level 0 the shown value is the base value. At level n ≥ 1 it is base +
            // (n−1)·growth, so levels 0 and 1 show the same value. For example, base 500, growth
            // 50 and level 3 give 600, which is then divided by 100 for display.
            Skilldescription1.text = string.Format(nowPetData.pet_describe01, (nowPetData.pet_Basics01 + nowLvData.level * nowPetData.pet_Growup01) / 100);
            //公式=基础属性+等级*成长属性
            if (nowPetData.pet_attribute02 == 0)
            {
                //如果没有第二个属性则隐藏
                Skilldescription2.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                Skilldescription2.transform.parent.gameObject.SetActive(true);
                Skilldescription2.text = string.Format(nowPetData.pet_describe02, (nowPetData.pet_Basics02 + nowLvData.level * nowPetData.pet_Growup02) / 100);
            }

        }
        else
        {
            Skilldescription1.text = string.Format(nowPetData.pet_describe01, (nowPetData.pet_Basics01 + (nowLvData.level - 1) * nowPetData.pet_Growup01) / 100);
            if (nowPetData.pet_attribute02 == 0)
            {
                //如果没有第二个属性则隐藏
                Skilldescription2.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                Skilldescription2.transform.parent.gameObject.SetActive(true);
                Skilldescription2.text = string.Format(nowPetData.pet_describe02, (nowPetData.pet_Basics02 + (nowLvData.level - 1) * nowPetData.pet_Growup02) / 100);
            }
        }
        //设置描述
        Petdescription.text = nowPetData.pet_describe;
        // Both calls read the nowLvData assigned at the top of this method.
        RefreshChip();
        RefreshLockBtn();
    }

   
    //点击Item按钮时切换到宠物页面
    void ShowPetModel()
    {
        //摧毁之前的宠物
        Destroy(model);

        string modelName = nowPetData.model_name;
        //加载UI宠物
        model = LoadTools.CreatePrefab("PetPrefabs/" + modelName, Vector3.zero, PetModelParent);

        //获取UI宠物的子物体
        GameObject t_child = model.transform.GetChild(0).gameObject;

        //将宠物模型的Y坐标设置为0
        if((model.name =="monster_mayi(Clone)")||(model.name == "Boss_XiaoZi(Clone)"))
        {
            t_child.transform.DOLocalMoveY(0,0.5f);
        }
        // Scale and position are reset after creation so the model sits at the parent's origin.
        model.transform.localScale = Vector3.one;
        model.transform.localPosition = Vector3.zero;

        //显示宠物名称
        Name.text = nowPetData.pet_name;

    }

    //查看宠物档click事件
    public void PetItemOnClick(petItem item)
    {
        // Clicking the selected card does nothing; otherwise the old card is deselected and the
        // new pet's data is shown.
        if (ItemChooseIndex == petItemList.FindIndex(obj => obj == item))
        {
            return;
        }

        petItemList[ItemChooseIndex].setSelected(false);
        ItemChooseIndex = petItemList.FindIndex(obj => obj == item);
        // Relies on PetDatas keeping the same order as the cards built in InitView.
        nowPetData = DataBase.Instance.PetDatas[ItemChooseIndex];

        ShowAttribute();
        ShowPetModel();
    }

    //升级按钮和解锁按钮
    public void LockBtnOnClick()
    {
        // Both the unlock case (level 0) and the upgrade case use Onupgrade. Level 99 is the
        // full-level state, so the click does nothing there.
        if (nowLvData.level == 0)
        {
            Onupgrade();
        }
        else if (nowLvData.level != 99)
        {
            Onupgrade();
        }
    }

    public void RefreshChip()
    {
        // nowLvData is null until ShowAttribute has run once, so outside callers such as a
        // purchase callback are ignored before then.
        if (nowLvData == null)
            return;
        //碎片的数量
        ChipNum.text = MyMath.ThousandsFormat(PlayerData.GetInstance().MaterialProps.GetItemCount(nowLvData.PropID));
        //显示碎片
        SetImageSprite(ChipImg, DataBase.Instance.GetItemDataByItemID(nowLvData.PropID).iconName);
    }

    public void RefreshLockBtn()
    {
        // At level 99 each button graphic gets a new grey material. Otherwise the existing
        // material's shader is set back to UI/Default, which undoes an earlier grey state.
        foreach (Image img in LockImage)
        {
            if (nowLvData.level == 99)
            {
                img.material = new Material(Shader.Find("UI/Default Grey"));
            }
            else
            {
                img.material.shader = Shader.Find("UI/Default");
            }
        }

        foreach (Text text in LockText)
        {
            if (nowLvData.level == 99)
            {
                text.material = new Material(Shader.Find("UI/Default Grey"));
            }
            else
            {
                text.material.shader = Shader.Find("UI/Default");
            }
        }

        //需要的碎片数量
        lockChipNum.text = nowLvData.level_need_num.ToString();
        SetImageSprite(lockChipImg, DataBase.Instance.GetItemDataByItemID(nowLvData.PropID).iconName);

        //按钮
        if (nowLvData.level == 0)
        {
            SetImageSprite(lockImg, "Unlock_img");
        }
        else if (nowLvData.level == 99)
        {
            SetImageSprite(lockImg, "Fulllevel_img");
        }
        else
        {
            SetImageSprite(lockImg, "upgrade_img");
        }
    }
    public void QuitUIs(GameObject Qt)
    {
        // Shows the Game object again and hides the object passed in.
        AudioManager.Instance.SoundPlay("sound_click");
        Game.SetActive(true);
        Qt.SetActive(false);
    }

    public void Onupgrade()
    {
        //需要的数量从表中取
        int NeedCountForUpgrade = nowLvData.level_need_num;
        //玩家所拥有的碎片数量
        int ChipNumForUpgrade = PlayerData.GetInstance().MaterialProps.GetItemCount(nowLvData.PropID);
        //碎片数量足够升级
        if (ChipNumForUpgrade >= NeedCountForUpgrade)
        {
            //扣除碎片
            PlayerData.GetInstance().MaterialProps.AddConsumablesData(nowLvData.PropID, -nowLvData.level_need_num);

            //等级为0，解锁
            if (PetManager.GetPetLv(nowPetData.pet_index) == 0)
            {
                // The unlock sound, achievement progress and unlock effect play only when the pet
                // was still at level 0.
                AudioManager.Instance.SoundPlay("sound_pet_unlock");
                AchievementManager.SetAchiProgress(120301, 1);

                StartCoroutine(createUnlockTx());
            }
            else
            {
                AudioManager.Instance.SoundPlay("sound_pet_levelup");
            }
            //设置解锁状态
            PetManager.SetPetLv(nowPetData.pet_index, 1);
            // The card's level label is refreshed from the level stored by PetManager.
            petItemList[ItemChooseIndex].SetLv(PetManager.GetPetLv(nowPetData.pet_index));

            //播放升级动画
            StartCoroutine(createUpgradeTx());

        }
        else
        {
            //提示
            AudioManager.Instance.SoundPlay("sound_click");
            // When fragments are short, the dialog offers those fragments for sale, with the pet
            // quality passed as the shop type.
            Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
            //商品类型
            dialog.ChooseShopType = nowPetData.pet_quality;
            dialog.ShowConfirmAndCancel(ItemType.Chip, nowLvData.PropID, string.Empty, "碎片不足,是否购买？", "确定", null, "取消", null);
        }
        //无论解锁成功与否都更新UI
        ShowAttribute();
    }

    void RightBtnOnClick()
    {
        
    }

    void LeftBtnOnClick()
    {
        
    }


    /// <summary>
    /// Number of upgrade effects still alive. Effects are created while it is at most 5, so up to
    /// six overlap. A seventh click within two seconds makes no effect.
    /// </summary>
    int tx_count;
    IEnumerator createUpgradeTx()
    {
        if (tx_count <= 5)
        {
            tx_count += 1;
            GameObject effect = Instantiate(tx_chongwushengji);
            // Parented to the current model, so an effect also disappears if ShowPetModel destroys
            // that model. It is offset along local Z and destroyed after two seconds.
            effect.transform.SetParent(model.transform);
            effect.transform.localPosition = new Vector3(0,0,950);
            Destroy(effect, 2);
            yield return new WaitForSeconds(2);
            // The counter drops after the same two seconds the effect lives.
            tx_count -= 1;
        }
            yield return 0;
    }

    IEnumerator createUnlockTx()
    {
        // Captures the card at start, so switching selection during the wait still restores the
        // unlocked card.
        petItem item = petItemList[ItemChooseIndex];
        item.UnlockTx.SetActive(true);
        yield return new WaitForSeconds(0.26f);
        // Includes inactive children and gives every Image the default shader again, clearing the
        // grey InitView applied while the pet was locked.
        Image[] img = item.GetComponentsInChildren<Image>(true);
        
        foreach (Image p in img){
            p.material = new Material(Shader.Find("UI/Default"));
        }

        yield return 0;
    }
}
