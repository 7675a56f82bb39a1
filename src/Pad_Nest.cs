/*
 * Runs the nest screen for five pets held in GameAttribute.gameAttribute.allCharacters, all chosen
 * by the shared index field. It spawns the pet or egg model under _Modles and fills the stat,
 * skill and costume panels. It also handles feeding, hatching, costume unlocking and the paid
 * entry to the training scene. OnEnable resets to pet 0, then calls ShowAttribute1, ShowAttribute,
 * ShowModelAndAttribute, Unlockdress and Fulllevel in that order, because Unlockdress reads the
 * model that ShowModelAndAttribute has just created. Feeding sets flags that Update uses to count
 * the shown attack and hp up frame by frame. Wearing a costume runs a timed chain, DressMOdle to
 * OnSpecialEffects to WearDress, driven by Invoke, which swaps the model and saves the choice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class Pad_Nest : PadBase {
    /// <summary>
    /// Set in Start only while still null, so the first Pad_Nest to start keeps the slot;
    /// OnStartGmame reads Instance.index through it.
    /// </summary>
    public static Pad_Nest Instance;

    /// <summary>
    /// End points of the food tween in LackSau, looked up by the current pet index, so there must
    /// be one entry for each index the switch buttons can reach (0 to 4).
    /// </summary>
    public Vector3[] food_end_pos = new Vector3[] { new Vector3(0, 5, -475), new Vector3(0, -110, -475), new Vector3(0, 70, -475), new Vector3(0, 200, -475), new Vector3(0, 180, -475) };
    /// <summary>
    /// Costume slot icons; each one must have children named "Background", "Have" and "Checkmark",
    /// which are looked up by name throughout. Their GameObject names are matched against selectedIcon and
    /// the clicked button, so they must be distinct.
    /// </summary>
    public RectTransform[] Icon_1;


    public GameObject Game;
    public GameObject _Modles;
    /// <summary>
    /// The pet or egg currently shown; it is replaced on switching, hatching and costume change,
    /// and Unlockdress reads its name, so it must be set before that call.
    /// </summary>
    private GameObject model;
    public GameObject dresmodle;
    public Text m_level;
    public Text m_attack;
    public Text m_hp;
    public Text skilldes;
    public Text skillname;
    public Text skillcooling;
    public Image Icon_Skill;
    public Text FeedingProps;

    /// <summary>
    /// Position of the shown pet in allCharacters; the switch buttons keep it in 0..4 by wrapping.
    /// </summary>
    public int index = 0;
    public Text m_name;



    public GameObject feed;
    public Text hatchnumb;
    public GameObject hatch;

    public Button Xunlian;

    int index1 = 0;
    public RectTransform Img_Facelift;


    //道具显示
    public GameObject Prop;

    //光圈
    public GameObject maskImage;
    public GameObject maskImageBack;

    //特效1
    public GameObject SpecialEffects1;

    //特效2
    public GameObject SpecialEffects2;

    public GameObject Pan_Dress;
    public GameObject DressModel;





    public Text Dressname;


    public Text Dressdescription;
    public Text Skillcooldown;
    public Text Add_Attack;
    public Text Add_Hp;


    //解锁装扮
    public Text skillcooldown;
    public Text add_Attack;
    public Text add_Hp;

    public Text Acquisitionmode1;
    public Image AcquisitionmodeImage;
    /// <summary>
    /// Prices of the first and the second unlock way, stored by ShowAttribute1 for blue-jewel
    /// (diamond) and gold-jewel (coin) ways; OnlockFashi1/2 compare them to that balance and deduct them.
    /// </summary>
    private int AcquiManny = 0;
    private int AcquiManny2 = 0;
    public Text Acquisitionmode2;


    /// <summary>
    /// Icon of the currently selected costume slot, set by SetIconModeScale and IconScole;
    /// unLockdress and DressMOdle read it, so a slot must be selected before unlocking.
    /// </summary>
    GameObject selectedIcon;



    //喂食
    public RectTransform Fedd;
    public Text FeedNumb;

    //升级
    public RectTransform Leveup;
    public GameObject LeveUp;

    public GameObject fuhua2;

    public GameObject Fuhua_Feed;


    /// <summary>
    /// 解锁类型
    /// </summary>
    public int  unlockType1 = 0;
    /// <summary>
    /// Both unlock types are copied from the touched costume's data in ShowAttribute1; they decide
    /// the buttons shown by UnLockFashion1/2 and the branch taken in OnlockFashi1/2.
    /// </summary>
    public int  unlockType2 = 0;


    public GameObject get1;

    public GameObject get_1;
    public GameObject get2;
    public GameObject get_2;

    public GameObject shop;


    public GameObject Pre;
    public GameObject Des_Nest1;
    public GameObject Des_Nest2;
   

    private int UnlockTy1;
    private int UnlockTy2;
    /// <summary>
    /// Food needed to go from the current level to the next, taken from the level-up table by
    /// ShowAttribute; hatchNumb below gets the same value and is used when the pet is still an egg.
    /// </summary>
    private int feednumb;
    private int hatchNumb;

    private Pad_Shop Shop;
    private ShopData shopdata;

    //训练场费用
    public Text GoldNumb;
    /// <summary>
    /// Raw coin cost of the next training entry, kept unformatted so OnStartGmame can compare it
    /// with the coin balance.
    /// </summary>
    public int goldnumb = 0;


    public GameObject fullleveup;

    //进入训练场次数
    public int enterNumb = 0;

    public GameObject GoGame;

    //装扮index
    public int icon_dress_touch_index;

    //展示图片
    public Image ImgShows;

    public Button btn_TakePhoto;
    public GameObject ShowProp1;
    public GameObject ShowProp2;

    /// <summary>
    /// Shown attack and hp while they count up after a level-up; UpdateAttribute moves them toward
    /// the real values and clears the flags below when each one arrives.
    /// </summary>
    int thisAttack = 0;
    int thisHp = 0;
    bool isAddValue = false;
    bool isAddAttack = false;
    bool isAddHp = false;

	protected override void Start ()
	{
        // Listeners are added here rather than in OnEnable, so they are registered once however
        // often the pad is shown again.
        if( null == Instance )
            Instance = this;

        btn_TakePhoto.onClick.AddListener( ShowPhotoPad );

        //基地页面进入按钮
        Xunlian.onClick.AddListener( OnStartGmame );

        // ShowGold writes the food count, so FeedingProps must be assigned in the scene.
        ShowGold();

        fuhua2.SetActive(false);
    }

	protected override void Awake ()
	{
    
	}

	protected override void OnEnable ()
	{
        ShowTraningGold();
        
        SpecialEffects1.SetActive(false);
        SpecialEffects2.SetActive(false);
        fuhua2.SetActive(false);
        LeveUp.SetActive(false);
        // Removes the model left from the last visit; ShowModelAndAttribute spawns a new one right
        // after.
        Destroy(model); 
        
        //显示默认角色
        index = 0;
        // With index reset to 0, the screen always opens on the first pet, and its first costume
        // fills the unlock panel.
        ShowAttribute1(GameAttribute.gameAttribute.allCharacters[index], index);

        ShowAttribute(GameAttribute.gameAttribute.allCharacters[index]);
        // Must run before Unlockdress, which tells egg from hatched pet by the name of the model
        // created here.
        ShowModelAndAttribute();

        Unlockdress();
        Fulllevel(GameAttribute.gameAttribute.allCharacters[index]);



        // If the nest big step of the guide is still to be done, the current teach step is resumed;
        // if it is done but the CUSTOMA step is not, the guide opens step 36.
        if( NoviceGuide.Instance.IsUnusedBigStep( (int)NoviceGuideConst.GetNests ) ) 
        {
            NoviceGuide.Instance.OpenTeachIndex( NoviceGuide.Instance.GetTeachIndex() );
        }
        else if (!NoviceGuide.Instance.IsUnusedBigStep((int)NoviceGuideConst.GetNests) && NoviceGuide.Instance.IsUnusedBigStep((int)NoviceGuideConst.CUSTOMA))
        {
            NoviceGuide.Instance.OpenTeachIndex(36);
        }
        // Ticks the costume slot the pet currently wears and fills the stat bonus texts for it.
        SetIconModeScale( GameAttribute.gameAttribute.allCharacters[index] );
    }



    protected override void Update()
    {
        // Does nothing unless LackSau has set isAddValue.
        UpdateAttribute();
    }

    void InitAll()
    {
        // Refreshes the food count, the stats and the costume state of the current pet in one
        // call.
        ShowGold();
        ShowAttribute(GameAttribute.gameAttribute.allCharacters[index]);
        Unlockdress();
    }

    /// <summary>
    /// 满级饲料还是孵化（升级）
    /// </summary>
    /// <param name="hero"></param>
    public void Fulllevel(CharacterInfos hero)
    {
        // At level 99 or above, the feed button is replaced by the full-level marker; levelUP also
        // stops at 99, so the two agree on the cap.
        if (hero.level >= 99)
        {
            fullleveup.SetActive(true);
            feed.SetActive(false);
        }
        else
        {
            fullleveup.SetActive(false);
            feed.SetActive(true);
        }
    }

    /// <summary>
    /// 训练场费用控制
    /// </summary>
    public void ShowTraningGold()
    {
        // The entry count is read from save data each time, and the cost comes from the table for
        // that count; the label shows it in thousands format while goldnumb keeps the raw value.
        enterNumb = SaveData.GetInt("enterNumb");
        GoldNumb.text = MyMath.ThousandsFormat( DataBase.Instance.GetAdventureConsumByInTime(enterNumb) );
        goldnumb = DataBase.Instance.GetAdventureConsumByInTime(enterNumb);
    }



    /// <summary>
    /// 角色升级
    /// </summary>
    /// <param name="hero"></param>
    public void levelUP(CharacterInfos hero)
    {
        // Only exactly 99 stops here. Each call adds one level and resets exp to 0, whatever exp
        // was before.
        if( hero.level == 99)
        {
            return;
        }
        hero.level++;
        hero.exp = 0;
        m_level.text = hero.level.ToString();
        // Saved first, then a clone replaces the matching entry in currentUseCharacters; -1 means
        // the pet is not in that list and it is left alone.
        hero.SaveCharacterInfos();
        
        //修改内存
        int index = GlobalData.GetCharacterInfosIndexById(hero.hero_id);
        if (index != -1)
        {
            GameAttribute.gameAttribute.currentUseCharacters[index] = hero.Clone();
        }
    }

    /// <summary>
    /// Same as levelUP but with no SaveCharacterInfos call; the tutorial branch of OnFuhua_Feed
    /// uses it, so the level change is held only in memory here.
    /// </summary>
    public void levelUP_Teach(CharacterInfos hero)
    {
        if (hero.level == 99)
        {
            return;
        }
        hero.level++;
        hero.exp = 0;
        m_level.text = hero.level.ToString();

        //修改内存
        int index = GlobalData.GetCharacterInfosIndexById(hero.hero_id);
        if (index != -1)
        {
            GameAttribute.gameAttribute.currentUseCharacters[index] = hero.Clone();
        }
    }

    /// <summary>
    /// A null hero returns before any text is touched.
    /// </summary>
    public void ShowAttribute( CharacterInfos hero )
    {
        if (hero == null)
        {
            return;
        }

        // Food and hatch costs are both the level_need_num for the hero at its current level, so
        // after levelUP they show the cost of the next level.
        FeedNumb.text = DataBase.Instance.GetLevelUpDataByLevel(hero.hero_id, hero.level).level_need_num.ToString();
        hatchnumb.text = DataBase.Instance.GetLevelUpDataByLevel(hero.hero_id, hero.level).level_need_num.ToString();

        feednumb = DataBase.Instance.GetLevelUpDataByLevel(hero.hero_id, hero.level).level_need_num;
        hatchNumb = DataBase.Instance.GetLevelUpDataByLevel(hero.hero_id, hero.level).level_need_num;

        //更新Attribute信息
        m_attack.text = MyMath.ThousandsFormat( hero.GatActualAttack() );
        m_hp.text = MyMath.ThousandsFormat( hero.GetMaxHp() );
        m_level.text = hero.level.ToString();
        m_name.text = hero.GetHeroAttribute().name;

        // Slots past the hero's costume count are hidden; for example, with 3 costumes and 4
        // icons, slot 3 is turned off. The skill texts are written on every visible pass with the
        // same values.
        for (int i = 0; i < Icon_1.Length; i++)
        {
            if (i < DataBase.Instance.GetFashionDatasByHeroID(hero.hero_id).Length )
            {
                Pad_Nest.SetImageSprite(Icon_1[i].transform.FindChild("Background").GetComponent<Image>(), DataBase.Instance.GetFashionDatasByHeroID(hero.hero_id)[i].iconName.ToString());

                //技能介绍
                skilldes.text = DataBase.Instance.GetSkillDataByIndexl(hero.skill_id).skill_info.ToString().Replace("\\0", " ");
                skillname.text = DataBase.Instance.GetSkillDataByIndexl(hero.skill_id).name.ToString();
                // Cooldown is divided by 1000 and given the seconds suffix, so a cooldown of 5000
                // is shown as 5.
                skillcooling.text = (DataBase.Instance.GetSkillDataByIndexl(hero.skill_id).cooldown/1000).ToString() + "秒"; 
                SetImageSprite(Icon_Skill.transform.transform.GetComponent<Image>(), DataBase.Instance.GetSkillDataByIndexl(hero.skill_id).skill_icon);

                Icon_1[i].gameObject.SetActive(true); 
            }
            else
            {
                Icon_1[i].gameObject.SetActive(false); 
            }
        }

        // ShowPlayProp copies skillname, skilldes, m_level and m_attack as just written above.
        ShowPlayProp(hero);

        // Owned markers are only updated when the icon count equals the length of this pet's row
        // in s_DressUpData; otherwise they keep their previous state.
        if (Icon_1.Length != GlobalData.s_DressUpData[index].Length)
        {
            return;
        }

        for (int i = 0; i < GlobalData.s_DressUpData[index].Length; i++)
        {
            // A non-zero entry in the pet's dress-up row means the slot is owned and shows its
            // "Have" marker.
            if (GlobalData.s_DressUpData[index][i] != 0) 
            { Icon_1[i].transform.FindChild("Have").gameObject.SetActive(true); }
            else 
            { Icon_1[i].transform.FindChild("Have").gameObject.SetActive(false); }
            
        }
    }

    /// <summary>
    /// 道具显示
    /// </summary>
    /// <param name="hero"></param>
    private void ShowPlayProp(CharacterInfos hero)
    {
        // Copies the skill name, description, level, attack and skill icon into the ShowProp2
        // display by fixed child paths, which must exist under that object.
        var skillNameText = ShowProp2.transform.FindChild("iTEM/name_skill").GetComponent<Text>();
        skillNameText.text = skillname.text;
        var skillDesText = ShowProp2.transform.FindChild("iTEM/bt_skilldes/text_skilldes").GetComponent<Text>();
        skillDesText.text = skilldes.text;
        var levelText = ShowProp2.transform.FindChild("text_grade/level").GetComponent<Text>();
        levelText.text = m_level.text;
        var attackText = ShowProp2.transform.FindChild("text_attack/Attack").GetComponent<Text>();
        attackText.text = m_attack.text;
        var sausageText = ShowProp1.transform.FindChild("Btn_Feed/Tex_Sausage").GetComponent<Text>();
        var skillIconImage = ShowProp2.transform.FindChild("iTEM/img/icon_skill").GetComponent<Image>();
        SetImageSprite(skillIconImage.transform.GetComponent<Image>(), DataBase.Instance.GetSkillDataByIndexl(hero.skill_id).skill_icon);

        
    }


    /// <summary>
    /// 装扮对应点击信息
    /// </summary>
    /// <param name="hero"></param>
    public void ShowAttribute2(CharacterInfos hero, int i)
    {
        // Writes the bonus texts of costume slot i under the main view; i must be below the hero's
        // costume count, as there is no bounds check.
        FashionData[] fashion = DataBase.Instance.GetFashionDatasByHeroID(hero.hero_id);
        add_Attack.text = "+" + fashion[i].attack.ToString();
        add_Hp.text = "+" + fashion[i].HP.ToString();
        skillcooldown.text = "-" + fashion[i].coolDown.ToString();
    }

    /// <summary>
    /// 装扮对应点击显示
    /// </summary>
    /// <param name="hero"></param>
    public void ShowAttribute1(CharacterInfos hero, int i)
    {
        // Fills the unlock panel for slot i: bonuses, cooldown with seconds suffix, name,
        // description, both ways to get it and both unlock types.
        FashionData[] fashion = DataBase.Instance.GetFashionDatasByHeroID(hero.hero_id);
        Add_Attack.text = "+" + fashion[i].attack.ToString();
        Add_Hp.text = "+" + fashion[i].HP.ToString();
        Skillcooldown.text = "-" + fashion[i].coolDown + "秒";

          Acquisitionmode1.text = fashion[i].getTypeDesc_1.ToString();
          Acquisitionmode2.text = fashion[i].getTypeDesc_2.ToString();
        unlockType1 = fashion[i].GetType01;
        unlockType2 = fashion[i].getType02;
        if (unlockType2 == (int)DressUnlockMethod.blueJewelWeigh || unlockType2 == (int)DressUnlockMethod.goldJewelWeigh)
            AcquiManny2 = DataBase.Instance.GetShopDataByIndex(fashion[i].getID02).Actual_numb;

        Dressdescription.text = fashion[i].describe.ToString();

        Dressname.text = fashion[i].name.ToString();


        
        // Blue-jewel unlock: the price comes from the shop entry getID01. "{0}" becomes blank
        // spaces that leave room for the icon placed by SetInfo, and "{1}" becomes the formatted
        // price, while AcquiManny keeps the raw price.
        if (unlockType1 == (int)DressUnlockMethod.blueJewelWeigh)
        { 
             AcquisitionmodeImage.gameObject.SetActive( true );
             // A description of "0" ends the method here, so the diamond icon stays visible and
             // the text already set above is kept.
             if (fashion[i].getTypeDesc_1.Equals("0"))
             {
                 return;
             }

             string desp = fashion[i].getTypeDesc_1;
             ShopData datashop = DataBase.Instance.GetShopDataByIndex(fashion[i].getID01);
             desp = desp.Replace("{0}", "     ");
             desp = desp.Replace("{1}", MyMath.ThousandsFormat( datashop.Actual_numb ))  ;
             AcquiManny = datashop.Actual_numb;
             SetInfo(desp, datashop.commodity_Icon);
             // This runs after SetInfo, so the icon ends as icon_diamond rather than the shop
             // item's own icon.
             SetImageSprite(AcquisitionmodeImage, "icon_diamond");
        }
        else if (unlockType1 == (int)(DressUnlockMethod.goldJewelWeigh))
        {
            // Gold-jewel unlock: the formatted price fills "{0}", and the icon is hidden because
            // the price is only given in text; AcquiManny keeps the raw price.
            if (fashion[i].getTypeDesc_1.Equals("0"))
            {
                return;
            }

            string desp = fashion[i].getTypeDesc_1;
            ShopData datashop = DataBase.Instance.GetShopDataByIndex(fashion[i].getID01);
            desp = desp.Replace("{0}", MyMath.ThousandsFormat(datashop.Actual_numb));
            AcquiManny = datashop.Actual_numb;

            SetInfoe(desp);
            AcquisitionmodeImage.gameObject.SetActive(false);
        }
        else if (unlockType1 == (int)(DressUnlockMethod.Advance))
        {
            // Advance unlock shows no price icon; the description text set above is left as it is.
            AcquisitionmodeImage.gameObject.SetActive(false);
        }
    }

    public void SetInfo(string start, string imageName)
    {
        Acquisitionmode1.text = start;
        SetImageSprite(AcquisitionmodeImage, imageName);
        // x is a fixed -20, so the icon always sits at (-20, 0) whatever the text length.
        float x = (-40) / 2; 
        AcquisitionmodeImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0);
    }

    public void SetInfoe(string start)
    {
        Acquisitionmode1.text = start;
    }

    public void ShowGold()
    {
        if (FeedingProps)
        {
            // The formatted write just below overwrites this one, so the panel shows the food
            // count in thousands format.
            FeedingProps.text = (PlayerData.GetInstance().food).ToString();
        }

        FeedingProps.text = MyMath.ThousandsFormat(PlayerData.GetInstance().food);
    }

    /// <summary>
    /// 招财猫按钮
    /// </summary>
    public void LackSau()
    {
        //预制设置起始位置
        Leveup.transform.DOLocalMoveY(0, 0);
        // The zero-length tweens snap the level-up label and the food sprite back to their start
        // positions before a new feed can animate them.
        Fedd.transform.DOLocalMove(new Vector3(-20, -445, -475), 0);
        //====================================喂食
        if (PlayerData.GetInstance().food < feednumb)
        {
            // Not enough food: a confirm dialog opens, where confirming runs SuregetSau (shop) and
            // cancelling runs CancelFeed (sound only).
            ShopData[] foodItems = DataBase.Instance.GetShopDataByItemType((int)ItemType.food);
            ShopData sd = foodItems[foodItems.Length - 1];    

            Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
            string textDesc = "不足,是否购买？";
            dialog.ShowConfirmAndCancel(ItemType.food,0, "烤肠不足", textDesc, "确定",SuregetSau,"取消", CancelFeed );
        }
        else
        {
            // SetFood gets a negative amount, which takes the cost off the stored food count.
            PlayerData.GetInstance().SetFood(-feednumb);
            ShowGold();

            model.GetComponent<AnimatorController_Character>().PlayAnimByName("eat");
            model.GetComponent<AnimatorController_Character>().Eat();

            // The old stats are taken before levelUP, so UpdateAttribute can count from them to
            // the new values. For example, attack 100 to 103 shows 101, 102, 103 over three
            // frames.
            thisAttack = GameAttribute.gameAttribute.allCharacters[index].GatActualAttack();
            thisHp = GameAttribute.gameAttribute.allCharacters[index].GetMaxHp();

            // levelUP returns at 99 without raising the level; Fulllevel below then hides the feed
            // button once 99 is reached.
            levelUP(GameAttribute.gameAttribute.allCharacters[index]);

            ShowAttribute(GameAttribute.gameAttribute.allCharacters[index]);

            Fulllevel(GameAttribute.gameAttribute.allCharacters[index]);
            // isAddValue starts the per-frame count in Update, and the two other flags track when
            // attack and hp each finish.
            isAddValue = true;
            isAddAttack = true;
            isAddHp = true;

            LeveUp.SetActive(true);
            LeveUp.GetComponent<ParticleSystem>().Play();
            LeveUp.transform.DOLocalMove(new Vector3(0, -350, 100), 1.5f);

            Fedd.gameObject.SetActive(true);
            // The food sprite flies to this pet's end point in 0.5 s and hides itself when the
            // tween completes.
            Fedd.transform.DOLocalMove(food_end_pos[index], 0.5f).OnComplete(() =>
            {
                Fedd.gameObject.SetActive(false);
            });

         
            Leveup.gameObject.SetActive(true);
            // The level-up label rises to y 300 in 0.5 s and hides on completion; its next start
            // position is reset at the top of LackSau.
            Leveup.transform.DOLocalMoveY(300, 0.5f).OnComplete(() =>
            {
                Leveup.gameObject.SetActive(false);
            });

            AudioManager.Instance.SoundPlay("sound_role_levelup");
        }
    }

    public void UpdateAttribute()
    {
        if (!isAddValue) return;

        // Attack rises by 1 per frame until it reaches the real value, which it then takes
        // exactly, and its flag is cleared.
        if( thisAttack < GameAttribute.gameAttribute.allCharacters[index].GatActualAttack())
        {
            thisAttack++;
        }
        else
        {
            thisAttack = GameAttribute.gameAttribute.allCharacters[index].GatActualAttack();
            isAddAttack = false;
        }

        // Hp rises by 3 per frame, then takes the real value once it is no longer below it; for
        // example, 300 to 309 shows 303, 306, 309, then finishes on the next frame.
        if( thisHp < GameAttribute.gameAttribute.allCharacters[index].GetMaxHp() )
        {
            thisHp+=3;
        }
        else
        {
            thisHp = GameAttribute.gameAttribute.allCharacters[index].GetMaxHp();
            isAddHp = false;
        }

        m_attack.text = thisAttack.ToString();
        m_hp.text = thisHp.ToString();

        // The count stops only when both attack and hp have finished.
        if( !isAddAttack && !isAddHp)
        {
            isAddValue = false;
        }
    }

    private void SuregetSau()
    {
        AudioManager.Instance.SoundPlay("sound_click");
        // Opens the shop through Pad_GameStart with the shangcheng button type.
        Pad_GameStart.Instance.OnUIClick((int)Pad_NestButtonType.shangcheng);
    }
    private void HideDressModel()
    {
        // Hides the costume preview; it is the cancel callback of the coin dialog and the confirm
        // callback of the diamond dialog.
        DressModel.SetActive(false);
        AudioManager.Instance.SoundPlay("sound_click");

    }
    private void CancelFeed()
    {
        // Plays only the click sound; the food and diamond dialogs use it as their cancel
        // callback.
        AudioManager.Instance.SoundPlay("sound_click");


    }

    /// <summary>
    /// 进入训练场货币处理
    /// </summary>
    public void OnStartGmame()
    {
        // The save flag "TraningNo" gates training entry; without it, only GoGame is shown.
        if (SaveData.GetBool("TraningNo"))
        {
            AudioManager.Instance.SoundPlay("sound_click");
            // Coins must exceed the cost; a balance equal to the cost opens the purchase dialog.
            if (PlayerData.GetInstance().coin>goldnumb)
            {
                // Both branches take the same steps; above 80000 the cost label's font is reduced
                // to 30 first.
                if(goldnumb>80000)
                {
                    GoldNumb.fontSize=30;
                    // The cost is read again from save data right before it is deducted, so the
                    // amount charged matches the stored entry count.
                    enterNumb = SaveData.GetInt("enterNumb");
                    goldnumb = DataBase.Instance.GetAdventureConsumByInTime(enterNumb);
                    
                    PlayerData.GetInstance().SetCoin(-goldnumb);
                    TalkingDataManager.Instance.OnEvent(ItemType.coin, -goldnumb, -1, "训练场消耗金币");

                    Pad_Buy pad = UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy;
                    pad.ShowGold();
                    // The count is raised and saved, so the label and the next visit both show the
                    // price for the next entry.
                    enterNumb = enterNumb + 1;
                    GoldNumb.text = MyMath.ThousandsFormat(DataBase.Instance.GetAdventureConsumByInTime(enterNumb)  ); ;
                    SaveData.SetInt("enterNumb", enterNumb);
                    // A clone of the selected pet goes into trainingCharacters slot 0, and the
                    // training mode is set and combat progress reset before the scene loads.
                    GameAttribute.gameAttribute.trainingCharacters[0] = GameAttribute.gameAttribute.allCharacters[Instance.index].Clone();
                    GlobalData.s_playMode = GlobalData.Mode_Training;//训练场正常模式
                    GlobalData.ResetCombatProceeds();//战斗进度归零
                    Pad_Loading.StartJumpScene("Training");
                }
                else
                {
                    enterNumb = SaveData.GetInt("enterNumb");
                    goldnumb = DataBase.Instance.GetAdventureConsumByInTime( enterNumb );
                    
                    PlayerData.GetInstance().SetCoin(-goldnumb);
                    TalkingDataManager.Instance.OnEvent(ItemType.coin, -goldnumb, -1, "训练场消耗金币");

                    Pad_Buy pad = UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy;
                    pad.ShowGold();
                    enterNumb = enterNumb + 1;
                    GoldNumb.text = MyMath.ThousandsFormat( DataBase.Instance.GetAdventureConsumByInTime( enterNumb ) ); ;
                    SaveData.SetInt("enterNumb", enterNumb);
                    GameAttribute.gameAttribute.trainingCharacters[0] = GameAttribute.gameAttribute.allCharacters[Instance.index].Clone();
                    GlobalData.s_playMode = GlobalData.Mode_Training;//训练场正常模式
                    GlobalData.ResetCombatProceeds();//战斗进度归零
                    Pad_Loading.StartJumpScene("Training");
                }
            }
            else
            {

                // Not enough coins: the dialog's confirm opens the shop, and cancel runs HideDressModel,
                // which hides the costume preview.
                Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                ShopData[] goldItems = DataBase.Instance.GetShopDataByItemType((int)ItemType.coin);
                ShopData sd = goldItems[goldItems.Length - 1];                    
                string textDesc = "不足,是否购买？";
                dialog.ShowConfirmAndCancel(ItemType.coin,0, "金币不足", textDesc, "确定", SuregetSau, "取消", HideDressModel );
            }
        }
        else
        {
            AudioManager.Instance.SoundPlay("sound_click");
            GoGame.SetActive(true);
        }
    }

    public void Uphatch()
    {
        hatch.SetActive(false);
        btn_TakePhoto.gameObject.SetActive(true);
        Xunlian.gameObject.SetActive(true);
        Fuhua_Feed.SetActive(false);
        // Only an egg model has EggModelControler; for a hatched model, only the UI toggles and
        // the Fuhua timer take effect.
        EggModelControler egg = model.GetComponent<EggModelControler>();
        if (egg != null)
        {
            maskImage.SetActive(true);
            maskImageBack.SetActive(true);
            egg.PlayHatch(GameAttribute.gameAttribute.allCharacters[index].hero_id, _Modles);

            // The hatch animation hands over the new pet object through this delegate; it replaces
            // model, hides the masks and applies the same scale and position used elsewhere for
            // pets.
            egg.m_modelDelegate = (GameObject obj) =>
            {
                model = obj;

                maskImage.SetActive(false);
                maskImageBack.SetActive(false);
                model.transform.localScale = new Vector3(180, 180, 180);
                model.transform.localPosition = new Vector3(0f, -500f, 500f);
            };
        }

        // fuhua2 is shown 3 s after hatching starts; switching pets turns it off again.
        Invoke("Fuhua", 3);
    }

    //孵化跳转
    public void Fuhua()
    {
        fuhua2.SetActive(true);
    }

    public void SwitchRoles_Right()
    {
        AudioManager.Instance.SoundPlay("sound_click");
        fuhua2.SetActive(false);

        // The old model slides off to the right and is destroyed after 0.5 s, the same length as
        // the slide.
        model.transform.DOLocalMoveX(800, 0.5f);
        Destroy(model, 0.5f);

        Prop.transform.DOLocalMoveX(-4000, 0.3f);
        Prop.transform.DOLocalMoveX(0, 0.5f);

        // Wraps after the fifth pet: from 4, index goes back to 0.
        index++;
        if (index >= 5)
        {
            index = 0;
        }

        // The costume tick is set before the model is built; ShowModelAndAttribute spawns the new
        // model at x -50 and slides it to 0.
        SetIconModeScale(GameAttribute.gameAttribute.allCharacters[index]);
        ShowModelAndAttribute(index);
        ShowAttribute(GameAttribute.gameAttribute.allCharacters[index]);
        Unlockdress();
        Fulllevel(GameAttribute.gameAttribute.allCharacters[index]);

        Debug.Log("                      " + Xunlian.gameObject.activeSelf);
    }


    public void SetIconModeScale( CharacterInfos hero )
    {
        int mode_index = hero.modelChangedIndex;
        // Only slots 0 to 3 are handled; a higher modelChangedIndex leaves selectedIcon, the checkmarks and
        // the bonus texts unchanged.
        if (mode_index < 4)
        {
            selectedIcon = Icon_1[mode_index].gameObject;
            Icon_1[mode_index].transform.Find("Checkmark").gameObject.SetActive(true);
            for ( int j = 0; j < Icon_1.Length; j++)
            {
                if (mode_index != j)
                {
                    Icon_1[j].transform.Find("Checkmark").gameObject.SetActive(false);
                }
            }

            ShowAttribute2(hero, mode_index);
        }
    }

    public void SwitchRoles_Left()
    {
        AudioManager.Instance.SoundPlay("sound_click");
        fuhua2.SetActive(false);

        // Mirror of SwitchRoles_Right: the model leaves to the left, and the new one enters from x
        // 50 through ShowModelAndAttributeLift.
        model.transform.DOLocalMoveX(-800, 0.5f);
        Destroy(model, 0.5f);


        Prop.transform.DOLocalMoveX(4000, 0.3f);
        Prop.transform.DOLocalMoveX(0, 0.5f);

        // Wraps before the first pet: from 0, index goes to 4.
        index--;
        if (index <= -1)
        {
            index = 4;
        }

        SetIconModeScale(GameAttribute.gameAttribute.allCharacters[index]);
        ShowModelAndAttributeLift(index);
        ShowAttribute(GameAttribute.gameAttribute.allCharacters[index]);
        Unlockdress();
        Fulllevel(GameAttribute.gameAttribute.allCharacters[index]);

       
        Debug.Log("                      " + Xunlian.gameObject.activeSelf);
    }

    /// <summary>
    /// 装扮解锁方式1
    /// </summary>
    public void UnLockFashion1()
    {
        // Chooses which get button of the first unlock way to show. jewelWeight hides everything;
        // blue and gold jewel show get_1; Advance and levelUp show get1; old shows only the
        // description. Other values leave the objects as they were.
        if( unlockType1 == (int)DressUnlockMethod.jewelWeight )
        {
            get1.SetActive( false );
            get_1.SetActive( false );
            Des_Nest1.SetActive( false );
        }
        else if( unlockType1 == (int)DressUnlockMethod.blueJewelWeigh )
        {
            Des_Nest1.SetActive( true );
            get1.SetActive( false );
            get_1.SetActive( true );
        }
        else if( unlockType1 == (int)DressUnlockMethod.goldJewelWeigh )
        {
            Des_Nest1.SetActive( true );
            get1.SetActive( false );
            get_1.SetActive( true );
        }
        else if( unlockType1 == (int)DressUnlockMethod.Advance )
        {
            Des_Nest1.SetActive( true );
            get1.SetActive( true );
            get_1.SetActive( false );
        }
        else if( unlockType1 == (int)DressUnlockMethod.levelUp )
        {
            Des_Nest1.SetActive( true );
            get1.SetActive( true );
            get_1.SetActive( false );
        }
        else if( unlockType1 == (int)DressUnlockMethod.old)
        {
            Des_Nest1.SetActive( true );
            get1.SetActive( false );
            get_1.SetActive( false );
        }
    }
    /// <summary>
    /// 装扮解锁方式2
    /// </summary>
    public void UnLockFashion2()
    {
        // Same table as UnLockFashion1, applied to the second unlock way and its get2, get_2 and
        // Des_Nest2 objects.
        if( unlockType2 == (int)DressUnlockMethod.jewelWeight )
        {
            get2.SetActive( false );
            get_2.SetActive( false );
            Des_Nest2.SetActive( false );
        }
        else if( unlockType2 == (int)DressUnlockMethod.blueJewelWeigh )
        {
            Des_Nest2.SetActive( true );
            get2.SetActive( false );
            get_2.SetActive( true );
        }
        else if( unlockType2 == (int)DressUnlockMethod.goldJewelWeigh )
        {
            Des_Nest2.SetActive( true );
            get2.SetActive( false );
            get_2.SetActive( true );
        }
        else if( unlockType2 == (int)DressUnlockMethod.Advance )
        {
            Des_Nest2.SetActive( true );
            get2.SetActive( true );
            get_2.SetActive( false );
        }
        else if( unlockType2 == (int)DressUnlockMethod.levelUp )
        {
            Des_Nest2.SetActive( true );
            get2.SetActive( true );
            get_2.SetActive( false );
        }
        else if (unlockType2 == (int)DressUnlockMethod.old )
        {
            Des_Nest2.SetActive( true );
            get2.SetActive( false );
            get_2.SetActive( false );
        }
    }

    //装扮解锁处理
    public void OnlockFashi1()
    {
        // blueJewelWeigh buys with diamonds, goldJewelWeigh with coins, Advance opens the shop,
        // levelUp leaves the nest for the Game and Pre screens; jewelWeight, old and other values
        // do nothing.
        if (unlockType1 == (int)DressUnlockMethod.jewelWeight)
        {
        }
        else if (unlockType1 == (int)DressUnlockMethod.blueJewelWeigh)
        {

            // A balance equal to the price is enough here, unlike the coin check for training.
            if (PlayerData.GetInstance().diamond >= AcquiManny)
            {
                //播放音效
                AudioManager.Instance.SoundPlay("sound_ribbon_boom");
                    _Modles.SetActive(true);
                    // unLockdress runs before the deduction and starts the costume effect chain
                    // using selectedIcon and icon_dress_touch_index from the last icon click.
                    unLockdress();

                //消化钻石
                PlayerData.GetInstance().SetDiamond(-AcquiManny);
                    TalkingDataManager.Instance.OnEvent(ItemType.diamond, -AcquiManny, -1, "钻石购买装扮");
                    Pad_Buy pad = UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy;
                    pad.ShowGold();
                
            }
            else
            {
                AudioManager.Instance.SoundPlay("sound_click");
                Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                // The dialog is moved to z -700 before it is shown.
                dialog.transform.localPosition = new Vector3(0f, 0f, -700f);
                ShopData[] gemItems = DataBase.Instance.GetShopDataByItemType((int)ItemType.diamond);
                ShopData sd = gemItems[gemItems.Length - 1];                    
                string textDesc = "不足,是否购买？";
                dialog.ShowConfirmAndCancel(ItemType.diamond,0, string.Empty, textDesc, "确定", HideDressModel, "取消", CancelFeed);
            }
        }
        else if (unlockType1 == (int)DressUnlockMethod.goldJewelWeigh)
        {
            OnlockFashiByCoin(AcquiManny);
        }
        else if (unlockType1 == (int)DressUnlockMethod.Advance)
        {
            // Opens the shop and hides the costume preview.
            shop.SetActive(true);
            DressModel.SetActive(false);
        }
        else if (unlockType1 == (int)DressUnlockMethod.levelUp)
        {
            // Removes the preview, hides the dress panel and this pad, and shows the Game and Pre
            // objects.
            _Modles.SetActive(true);
            Destroy(dresmodle, 0);
            Game.SetActive(true);
            Pan_Dress.SetActive(false);

            gameObject.SetActive(false);
            Pre.SetActive(true);
        }
        else if (unlockType1 == (int)DressUnlockMethod.old)
        {
        }
    }
    //装扮解锁2
    public void OnlockFashi2()
    {
        if (unlockType2 == (int)DressUnlockMethod.jewelWeight)
        {
        }
        else if (unlockType2 == (int)DressUnlockMethod.blueJewelWeigh)
        {

            // Second unlock way; it unlocks before showing _Modles and plays no purchase sound.
            if (PlayerData.GetInstance().diamond >= AcquiManny2)
            {
                unLockdress();
                _Modles.SetActive(true);
                //消化钻石
                PlayerData.GetInstance().SetDiamond(-AcquiManny2);
                TalkingDataManager.Instance.OnEvent(ItemType.diamond, -AcquiManny2, -1, "钻石购买装扮");
                Pad_Buy pad = UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy;
                pad.ShowGold();
            }
            else
            {
                Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                dialog.transform.localPosition = new Vector3(0f, 0f, -700f);
                ShopData[] gemItems = DataBase.Instance.GetShopDataByItemType((int)ItemType.diamond);
                ShopData sd = gemItems[gemItems.Length - 1];
                string textDesc = "不足,是否购买？";
                dialog.ShowConfirmAndCancel(ItemType.diamond,0, string.Empty, textDesc, "确定", HideDressModel, "取消", CancelFeed);
            }
        }
        else if (unlockType2 == (int)DressUnlockMethod.goldJewelWeigh)
        {
            OnlockFashiByCoin(AcquiManny2);
        }
        else if (unlockType2 == (int)DressUnlockMethod.Advance)
        {
            shop.SetActive(true);
            DressModel.SetActive(false);
        }
        else if (unlockType2 == (int)DressUnlockMethod.levelUp)
        {
            _Modles.SetActive(true);

            Destroy(dresmodle, 0);
            Pan_Dress.SetActive(false);
            gameObject.SetActive(false);
            Game.SetActive(true);
            Pre.SetActive(true);
        }
        else if (unlockType2 == (int)DressUnlockMethod.old)
        {
        }
    }

    //金币解锁装扮
    private void OnlockFashiByCoin(int price)
    {
        if (PlayerData.GetInstance().coin >= price)
        {
            AudioManager.Instance.SoundPlay("sound_ribbon_boom");
            _Modles.SetActive(true);
            unLockdress();
            PlayerData.GetInstance().SetCoin(-price);
            TalkingDataManager.Instance.OnEvent(ItemType.coin, -price, -1, "金币购买装扮");
            (UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy).ShowGold();
        }
        else
        {
            AudioManager.Instance.SoundPlay("sound_click");
            Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
            dialog.transform.localPosition = new Vector3(0f, 0f, -700f);
            dialog.ShowConfirmAndCancel(ItemType.coin, 0, "金币不足", "不足,是否购买？", "确定", SuregetSau, "取消", HideDressModel);
        }
    }

    /// <summary>
    /// 显示动物模型以及属性
    /// </summary>
    private void ShowModelAndAttribute(int index = 0)
    {
        if (GameAttribute.gameAttribute.allCharacters[index].level == 0)
        {
            hatch.SetActive(true);
            btn_TakePhoto.gameObject.SetActive(false);
            Xunlian.gameObject.SetActive(false);
            Fuhua_Feed.SetActive(true);

            // The old model is destroyed after 0.5 s while the new one slides in over 1 s, so both
            // are visible for a moment.
            Destroy(model, 0.5f);
            string path = GameAttribute.gameAttribute.allCharacters[index].GetHeroAttribute().mode_egg_name;
            // Level 0 means the pet is still an egg; the egg prefab from mode_egg_name spawns at x
            // -50 and slides to 0.
            model = LoadTools.CreatePrefab("RolePrefabs/" + path, new Vector3(-50, -7, 80), _Modles);
            model.transform.localScale = new Vector3(180, 180, 180);
            model.transform.Rotate(new Vector3(0, 180, 0));
            model.transform.DOLocalMoveX(0, 1f);

            string path2 = "EggMaterials/" + GameAttribute.gameAttribute.allCharacters[index].GetHeroAttribute().mode_egg_material;
            // The egg material is applied to the child "model_egg_xiaohuang", which every egg
            // prefab must contain.
            LoadTools.ChanageMaterials(model.transform.Find("model_egg_xiaohuang").gameObject, path2);
            // For an egg, Img_Facelift moves to x 770; for a hatched pet, it moves to 170.
            Img_Facelift.DOLocalMoveX(770, 1f);
        }
        else
        {

            Destroy(model, 0.5f);
            string path = GameAttribute.gameAttribute.allCharacters[index].GetHeroAttribute().mode_name;
            // A non-empty modelChangedName replaces the default model, so the pet appears in its
            // worn costume.
            if (!GameAttribute.gameAttribute.allCharacters[index].modelChangedName.Equals(string.Empty))
            {
                path = GameAttribute.gameAttribute.allCharacters[index].modelChangedName;
            }
            // Hatched pets spawn at y -500, while eggs spawn at y -7.
            model = LoadTools.CreatePrefab("RolePrefabs/" + path, new Vector3(-50, -500, 80), _Modles);
            model.transform.localScale = new Vector3(180, 180, 180);
            model.transform.Rotate(new Vector3(0, 180, 0));
            model.transform.DOLocalMoveX(0, 1f);
            m_name.text = GameAttribute.gameAttribute.allCharacters[index].GetHeroAttribute().name;
            // Stats are refreshed here as well; OnEnable calls ShowAttribute again afterwards.
            ShowAttribute(GameAttribute.gameAttribute.allCharacters[index]);
            Img_Facelift.DOLocalMoveX(170, 1f);

        }
    }
    //镜像
    private void ShowModelAndAttributeLift(int index = 0)
    {
        // Mirror of ShowModelAndAttribute for switching left: the same steps, with models starting
        // at x 50.
        if (GameAttribute.gameAttribute.allCharacters[index].level == 0)
        {
            hatch.SetActive(true);
            btn_TakePhoto.gameObject.SetActive(false);
            Xunlian.gameObject.SetActive(false);
            Fuhua_Feed.SetActive(true);

            Destroy(model, 0.5f);

            string path = GameAttribute.gameAttribute.allCharacters[index].GetHeroAttribute().mode_egg_name;
            model = LoadTools.CreatePrefab("RolePrefabs/" + path, new Vector3(50, -7, 80), _Modles);
            model.transform.localScale = new Vector3(180, 180, 180);
            model.transform.Rotate(new Vector3(0, 180, 0));
            model.transform.DOLocalMoveX(0, 1f);

            string path2 = "EggMaterials/" + GameAttribute.gameAttribute.allCharacters[index].GetHeroAttribute().mode_egg_material;
            LoadTools.ChanageMaterials(model.transform.Find("model_egg_xiaohuang").gameObject, path2);
            Img_Facelift.DOLocalMoveX(770, 1f);
        }
        else
        {

            Destroy(model, 0.5f);

            string path = GameAttribute.gameAttribute.allCharacters[index].GetHeroAttribute().mode_name;
            if (!GameAttribute.gameAttribute.allCharacters[index].modelChangedName.Equals(string.Empty))
            {
                path = GameAttribute.gameAttribute.allCharacters[index].modelChangedName;
            }
            model = LoadTools.CreatePrefab("RolePrefabs/" + path, new Vector3(50, -500, 80), _Modles);
            model.transform.localScale = new Vector3(180, 180, 180);
            model.transform.Rotate(new Vector3(0, 180, 0));
            model.transform.DOLocalMoveX(0, 1f);
            m_name.text = GameAttribute.gameAttribute.allCharacters[index].GetHeroAttribute().name;
            ShowAttribute(GameAttribute.gameAttribute.allCharacters[index]);
            Img_Facelift.DOLocalMoveX(170, 1f);

        }
    }

    public void OnHatched()
    {
        Img_Facelift.gameObject.SetActive(true);
        // Called 3 s after hatching; it brings the costume strip back to x 170.
        Img_Facelift.DOLocalMoveX(170, 1f);


        // During the TEACH_CHONGCHONGWO big step, the current teach step is reopened.
        if (NoviceGuide.Instance.GetBigTeachIndex() == TeachStepType.TEACH_CHONGCHONGWO)
        {

            NoviceGuide.Instance.OpenTeachIndex(NoviceGuide.Instance.GetTeachIndex());
        }
    }

    public void Unlockdress()
    {
        // Unity adds "(Clone)" to created objects, so an egg is recognised only when its prefab is
        // named model_egg_general; for an egg, feeding and the bonus texts are hidden.
        if(model.name == "model_egg_general(Clone)")
        {
            feed.SetActive(false);
            Img_Facelift.gameObject.SetActive(false);
            add_Attack.gameObject.SetActive(false);
            add_Hp.gameObject.SetActive(false);
            skillcooldown.gameObject.SetActive(false);

        }
        else
        {
            feed.SetActive(true);
            hatch.SetActive(false);
            btn_TakePhoto.gameObject.SetActive(true);
            Xunlian.gameObject.SetActive(true);
            Img_Facelift.gameObject.SetActive(true);
            Fuhua_Feed.SetActive(false);
            add_Attack.gameObject.SetActive(true);
            add_Hp.gameObject.SetActive(true);
            skillcooldown.gameObject.SetActive(true);

            // Slot 0 is always marked owned once the pet has hatched.
            Icon_1[0].transform.FindChild("Have").gameObject.SetActive(true);
        }
    }

    public void OnUphatch()
    {
        // The pay product id is hero_id plus 100000; for example, hero 20001 gives 120001. Only
        // SUCCESS runs the callback body, and any other result changes nothing.
        IpaManager.Instance.StartPay(GameAttribute.gameAttribute.allCharacters[index].hero_id + 100000, (PayResult result, ItemType type) =>
        {
            // This path does not call levelUP; it refreshes the stats and plays the hatch on the
            // current egg model, then runs OnHatched after 3 s.
            if (result == PayResult.kPaySuccess)
            {
                add_Attack.gameObject.SetActive(true);
                add_Hp.gameObject.SetActive(true);
                skillcooldown.gameObject.SetActive(true);
                feed.SetActive(true);

                ShowAttribute(GameAttribute.gameAttribute.allCharacters[index]);
                Fulllevel(GameAttribute.gameAttribute.allCharacters[index]);
                Uphatch();
                Invoke("OnHatched", 3f);

                //播放音效
                AudioManager.Instance.SoundPlay("sound_egg_birth");

                Icon_1[0].transform.FindChild("Have").gameObject.SetActive(true);
            }
        });
    }

    //喂食
    public void OnFuhua_Feed()
    {

        // The normal path runs unless the guide is on teach step 6 or the nest big step is still to
        // be done; the else branch is the tutorial path.
        if (!NoviceGuide.Instance.IsThisTeachIndex(6) && !NoviceGuide.Instance.IsUnusedBigStep((int)NoviceGuideConst.GetNests))
        {
            // Not enough food opens the same purchase dialog as LackSau.
            if (PlayerData.GetInstance().food < hatchNumb)
            {
                ShopData[] foodItems = DataBase.Instance.GetShopDataByItemType((int)ItemType.food);
                ShopData sd = foodItems[foodItems.Length - 1];    
           
                Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                string textDesc = "不足,是否购买？";
                dialog.ShowConfirmAndCancel(ItemType.food,0, "烤肠不足", textDesc, "确定",SuregetSau,"取消",CancelFeed  );
            
            }
            else
            {
                // hatchNumb is the level 0 cost set by ShowAttribute, and levelUP takes the pet
                // from level 0 to 1.
                PlayerData.GetInstance().SetFood(-hatchNumb);
                ShowGold();
                add_Attack.gameObject.SetActive(true);
                add_Hp.gameObject.SetActive(true);
                skillcooldown.gameObject.SetActive(true);
                feed.SetActive(true);

                levelUP(GameAttribute.gameAttribute.allCharacters[index]);
                ShowAttribute(GameAttribute.gameAttribute.allCharacters[index]);
                Fulllevel(GameAttribute.gameAttribute.allCharacters[index]);
                // Uphatch runs after the level-up, so the egg model is still in model for the
                // hatch animation.
                Uphatch();

                Invoke("OnHatched", 3f);

                Fuhua_Feed.SetActive(false);
                btn_TakePhoto.gameObject.SetActive(true);
                hatch.SetActive(false);
                Xunlian.gameObject.SetActive(true);

                //播放音效
                AudioManager.Instance.SoundPlay("sound_egg_birth");

                Icon_1[0].transform.FindChild("Have").gameObject.SetActive(true);

                // Records slot 0 as owned in the dress-up data, in step with the "Have" marker set
                // above.
                GlobalData.SetDressUpData(index, 0, 1);
            }
        }
        else
        {
            // Tutorial path: the same hatching steps, but with levelUP_Teach, which does not save,
            // and a CallBackTeach at the end to move the guide on.
            PlayerData.GetInstance().SetFood(-hatchNumb);
                ShowGold();
                add_Attack.gameObject.SetActive(true);
                add_Hp.gameObject.SetActive(true);
                skillcooldown.gameObject.SetActive(true);
                feed.SetActive(true);

                levelUP_Teach(GameAttribute.gameAttribute.allCharacters[index]);
                ShowAttribute(GameAttribute.gameAttribute.allCharacters[index]);
                Fulllevel(GameAttribute.gameAttribute.allCharacters[index]);
                Uphatch();

                Invoke("OnHatched", 3f);

                Fuhua_Feed.SetActive(false);
                btn_TakePhoto.gameObject.SetActive(true);
                hatch.SetActive(false);
                Xunlian.gameObject.SetActive(true);

                //播放音效
                AudioManager.Instance.SoundPlay("sound_egg_birth");

                Icon_1[0].transform.FindChild("Have").gameObject.SetActive(true);

                GlobalData.SetDressUpData(index, 0, 1);


                // The guide is told that the current step is done; no callback is passed.
                NoviceGuide.Instance.CallBackTeach(NoviceGuide.Instance.GetTeachIndex(), null);
        }
    }

    //点开装扮1回调
    private void OnSpecialEffects()
    {
        // Second step of the costume chain; it runs 1 s after DressMOdle or IconScole started
        // effect 1.
        SpecialEffects2.SetActive(true);
        // WearDress follows 0.3 s later. The whole timeline is: t=0 effect 1, t=1 effect 2, t=1.3 model
        // swap, t=1.8 effects off, t=2.3 the show image hides.
        Invoke("WearDress", 0.3f);
    }

    /// <summary>
    /// 装扮解锁执行调用
    /// </summary>
    public void unLockdress()
    {

        // Plays the wear sequence for the slot held in selectedIcon and icon_dress_touch_index, which
        // IconScole set when the icon was tapped.
        DressMOdle();


        // Reports progress for the first-costume achievement each time a costume is unlocked.
        AchievementManager.SetAchiProgress(PlayerAchievementType.FirstDress2Nest, 1);


        selectedIcon.transform.FindChild("Have").gameObject.SetActive(true);
        // Writes 1 into this pet's dress-up row at the touched slot, which ShowAttribute later
        // reads to show the owned marker.
        GlobalData.SetDressUpData(index, icon_dress_touch_index, 1);
        AudioManager.Instance.SoundPlay("sound_hat_down");
    }

    //装扮解锁---点开播装扮
    public void DressMOdle()
    {


        ImgShows.gameObject.SetActive(true);

        // Removes the locked-costume preview and its panel before the unlock effect plays.
        Destroy(dresmodle, 0);
        Pan_Dress.SetActive(false);
        SpecialEffects1.SetActive(true);

       
        Invoke("OnSpecialEffects", 1f);

        // Only the icon whose name matches selectedIcon keeps its checkmark, so icon names must be distinct.
        for (int i = 0; i < Icon_1.Length; i++)
        {
            if (Icon_1[i].name != selectedIcon.name)
            {
                Icon_1[i].transform.Find("Checkmark").gameObject.SetActive(false);
            }
            else
            {
                Icon_1[i].transform.Find("Checkmark").gameObject.SetActive(true);
            }
        }
        ShowAttribute2(GameAttribute.gameAttribute.allCharacters[index], icon_dress_touch_index);
    }

    public void OnClickIcon(GameObject button)
    {
        IconScole(button);
    }

    public void QuitUIs(GameObject Qt)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        // Finishing the guide step runs the callback, which saves the character with id 20001.
        NoviceGuide.Instance.CallBackTeach(NoviceGuide.Instance.GetTeachIndex(),
            () =>
            {
                GameAttribute.gameAttribute.GetCharacterByHeroID(20001).SaveCharacterInfos();
            });
        Game.SetActive(true);
        Qt.SetActive(false);

        // During the TEACH_BATTLE big step, the current teach step is reopened after closing.
        if (NoviceGuide.Instance.GetBigTeachIndex() == TeachStepType.TEACH_BATTLE)
        {
            NoviceGuide.Instance.OpenTeachIndex(NoviceGuide.Instance.GetTeachIndex());
        }
    }
    public void IconScole(GameObject button)
    {
        // Tapping the slot that already has a checkmark does nothing.
        if (button.transform.Find("Checkmark").gameObject.activeSelf)
        {
            return;
        }

        // selectedIcon is stored before either branch, so later unlock calls work on this icon.
        selectedIcon = button;

        //匹配显示
        if (button.transform.Find("Have").gameObject.activeSelf)
        {
            // Owned slot: the matching icon is ticked, the effect chain starts and WearDress changes the
            // model; all other icons lose their tick.
            for (int i = 0; i < Icon_1.Length; i++)
            {
                if (Icon_1[i].name == button.name)
                {
                    ImgShows.gameObject.SetActive(true);

                    // If no icon name matches the button, icon_dress_touch_index keeps its
                    // previous value.
                    icon_dress_touch_index = i;

                        Icon_1[i].transform.Find("Checkmark").gameObject.SetActive(true);
                    SpecialEffects1.SetActive(true);

                   
                    // WearDress reads icon_dress_touch_index when the chain reaches it, so the index
                    // must not change during the roughly 1.3 s delay.
                    Invoke("OnSpecialEffects", 1f);

                    Pan_Dress.SetActive(false);
                    AudioManager.Instance.SoundPlay("sound_hat_down");
                    AudioManager.Instance.SoundPlay("sound_ribbon_boom");

                    ShowAttribute2(GameAttribute.gameAttribute.allCharacters[index], i);
                }
                else
                {
                    Icon_1[i].transform.Find("Checkmark").gameObject.SetActive(false);

                }
            }
        }
        else
        {
            // Locked slot: the main models are hidden, and the unlock panel opens with this slot's
            // price and buttons.
            AudioManager.Instance.SoundPlay("sound_click");
            _Modles.SetActive(false);
            Pan_Dress.SetActive(true);

            for (int i = 0; i < Icon_1.Length; i++)
            {
                if (Icon_1[i].name == button.name)
                {
                    icon_dress_touch_index = i;

                    ShowAttribute1(GameAttribute.gameAttribute.allCharacters[index], i);
                    UnLockFashion1();
                    UnLockFashion2();

                    break;
                }
            }

            // The preview uses the costume of the touched slot. It is placed under DressModel with
            // its own scale of 0.5, 8, 0.5, and OnColseDress removes it.
            string path = DataBase.Instance.GetFashionDatasByHeroID(GameAttribute.gameAttribute.allCharacters[index].hero_id)[icon_dress_touch_index].modelName;
            dresmodle = LoadTools.CreatePrefab("RolePrefabs/" + path, new Vector3(-11f, 5f, 22f), DressModel);
            dresmodle.transform.localScale = new Vector3(0.5f, 8f, 0.5f); ;
            dresmodle.transform.Rotate(new Vector3(0, 180, 0));

        }
    }

    /// <summary>
    /// 关闭装扮特效
    /// </summary>
    public void OnColseDress()
    {
        // Shows the main models again and removes the preview made by IconScole.
        _Modles.SetActive(true);
        Destroy(dresmodle, 0);
        AudioManager.Instance.SoundPlay("sound_click");
        Pan_Dress.SetActive(false);
    }

    public void WearDress()
    {
        // Third step of the chain: the current model is swapped for the costume model of the
        // touched slot.
        Destroy( model );
        // The effects are turned off 0.5 s later, and ImgShows 1 s later.
        Invoke("DelayCloseEffect", 0.5f);

        FashionData fashionData = DataBase.Instance.GetFashionDatasByHeroID(GameAttribute.gameAttribute.allCharacters[index].hero_id)[icon_dress_touch_index];
        string modelPath = fashionData.modelName;

        model = LoadTools.CreatePrefab("RolePrefabs/" + modelPath, new Vector3(1, -9, 80), _Modles);
        model.transform.localScale = new Vector3(180, 180, 180);
        model.transform.Rotate(new Vector3(0, 180, 0));
        Invoke("CloseShows", 1f);

        CharacterInfos hero = GameAttribute.gameAttribute.allCharacters[index];
        // The model path, slot and Dressindex are saved on the hero; then the copy in
        // currentUseCharacters is replaced, the same way levelUP does it.
        hero.SaveChangeDressData( modelPath, icon_dress_touch_index, fashionData.Dressindex);

        int index_ = GlobalData.GetCharacterInfosIndexById(hero.hero_id);
        if (index_ != -1)
        {
            GameAttribute.gameAttribute.currentUseCharacters[index_] = hero.Clone();
        }
    }

    private void CloseShows()
    {
        // Hides the show image that DressMOdle or IconScole turned on.
        ImgShows.gameObject.SetActive(false);
    }
    public void DelayCloseEffect()
        {
        // Ends both costume effects turned on earlier in the chain.
        SpecialEffects1.SetActive(false);
        SpecialEffects2.SetActive(false);
        }

    public void ShowPhotoPad()
    {
        Debug.Log("                                                  欧呦！" );
        // Opens the photo pad through the UI manager; it runs from the btn_TakePhoto listener
        // added in Start.
        Pad_TakePhoto pad = GameManager.Instance.uiManager.GetPad("Pad_TakePhoto") as Pad_TakePhoto;
        pad.ShowPad(true);
    }

    public void RefreshModelHave()
    {
        // Re-runs ShowAttribute for the current pet, which rereads the dress-up data and refreshes
        // the owned markers.
        ShowAttribute( GameAttribute.gameAttribute.allCharacters[index] );
    }
}
