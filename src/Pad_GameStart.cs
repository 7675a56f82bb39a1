/*
 * Runs the main start screen, where the player picks up to three heroes for the team and opens the
 * other pads. Start attaches pointer-down, click and pointer-up handlers to every button through
 * EventTriggerListener and then calls InitAll. Each of the three RoleParentObj slots has a holder
 * child, and the holder's own child is the spawned hero model. The current team is read back from
 * those models' PlayerTrigger.playerID values, then mirrored into
 * GameAttribute.currentUseCharacters and into GlobalData's saved battle-player indexes. OnEnable
 * redraws the team, recounts achievements and may start a guide step or pop a package. ShowRoles
 * starts a repeating timer that plays idle actions on the spawned models, and OnDisable removes
 * that timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// 游戏开始页
/// </summary>
public class Pad_GameStart : PadBase
{
	/// <summary>
	/// Assigned in Start only while it is still null, so the first instance to run Start keeps it.
	/// Nothing shown here clears it again.
	/// </summary>
	public static Pad_GameStart Instance;

	/// <summary>
	/// One add button per team slot, indexed like RoleParentObj. CheckAddBtnClose shows either this
	/// button or the matching QuitCharacter button for each slot, never both.
	/// </summary>
	public Image[] AddCharacter = new Image[3];

	public Image[] QuitCharacter = new Image[3];

	/// <summary>
	/// Set to true by OnaddRole when the role selection panel has been slid up. OnToggleClick sets
	/// it back to false, and while it is true OnaddRole ignores further presses.
	/// </summary>
	private bool isSelectRole = false;

	public Image InsectNest;
	public Image MapleStory;
	public Image HandBook;
	public Image Shop;
	public Image Achie;
	public Image Set;
	public Image FreeDiamond;
	public Image Adventrue;

	public GameObject[] RoleParentObj;

	public GameObject Character;

	/// <summary>
	/// The selection panel. It moves up by its own rect height in OnaddRole and back down by the
	/// same amount in OnClickMoves.
	/// </summary>
	public RectTransform roleSelecting;

	/// <summary>
	/// Icon i stands for allCharacters[i]. The formula playerID % 10000 - 1 maps a spawned model
	/// back to this index.
	/// </summary>
	public List<GameObject> roleIcon;

	/// <summary>
	/// Slot picked by the last OnaddRole press. OnToggleClick spawns the chosen hero into this
	/// slot.
	/// </summary>
	public int roleParentIndex;

	public Text m_level;
	public Text m_attack;
	public Text m_hp;
	public Text m_name;
	private int i = 0;

	/// <summary>
	/// Holds the last egg model that OnToggleClick spawned.
	/// </summary>
	public GameObject model;

	public GameObject _Modles;

	public GameObject AchiRedPoint;
	public GameObject shortbattle;

	public Image btn_Package;
	public Image btn_RedeemCode;

	public Text text_netInfo;

	/// <summary>
	/// -1 means no idle-action timer is registered. PlayAction does nothing while it holds -1.
	/// </summary>
	private int timerID = -1;

	/// <summary>
	/// Animator controller for each slot. It stays null for egg models (level 0) and for empty
	/// slots, so PlayAction skips those slots.
	/// </summary>
	private AnimatorController_Character[] acs = new AnimatorController_Character[3];

	/// <summary>
	/// Number of achievements whose requirement currently matches. SetAchiRedPoint fills it, and
	/// CheckPopPackage compares it with the count saved in PlayerData.
	/// </summary>
	private int achievementCount = 0;

	public bool isShowNetInfo = false;

	/// <summary>
	/// True while the selection panel tween is running. It keeps OnaddRole from starting a second
	/// tween on top of the first.
	/// </summary>
	private bool roleSelectMoving = false;

	/// <summary>
	/// Overridden with an empty body and no base call, so PadBase's Awake logic does not run for
	/// this pad.
	/// </summary>
	protected override void Awake()
	{

	}

	/// <summary>
	/// Most buttons scale up to 1.1 on pointer-down. InsectNest, MapleStory and HandBook shrink to
	/// 0.9 instead, and every onUp handler scales back to 1 over 0.1 s.
	/// </summary>
	protected override void Start()
	{
		if (Instance == null)
		{
			Instance = this;
		}

		// Each onDown handler plays the click sound, scales the button and plays the named
		// feedback-effect child for 1.5 s when it has an EffectDisable.
		EventTriggerListener.Get(btn_RedeemCode.gameObject).onDown = (GameObject go) =>
		{
			AudioManager.Instance.SoundPlay("sound_click");
			TweenManager.TweenRectTransformScale (go, 1.1f, 0.1f);
			EffectDisable effectTest = go.transform.Find ("tx_anniufankui_duihuan").GetComponent<EffectDisable> ();
			if (effectTest)
			{
				effectTest.PlayEffect (1.5f);
			}
		};
		// Click opens the redeem-code pad, and onUp restores the scale that onDown changed.
		EventTriggerListener.Get(btn_RedeemCode.gameObject).onClick = ShowRedeemCodePad;
		EventTriggerListener.Get(btn_RedeemCode.gameObject).onUp = (GameObject go)=>{
			TweenManager.TweenRectTransformScale(go, 1f, 0.1f);
		};


		EventTriggerListener.Get(btn_Package.gameObject).onDown = (GameObject go) =>
		{
			AudioManager.Instance.SoundPlay("sound_click");
			TweenManager.TweenRectTransformScale (go, 1.1f, 0.1f);
			EffectDisable effectTest = go.transform.Find ("tx_anniufankui_libao").GetComponent<EffectDisable> ();
			if (effectTest)
			{
				effectTest.PlayEffect (1.5f);
			}
		};
		EventTriggerListener.Get(btn_Package.gameObject).onClick = ShowPackagePad;
		EventTriggerListener.Get(btn_Package.gameObject).onUp = (GameObject go)=>{
			TweenManager.TweenRectTransformScale(go, 1f, 0.1f);
		};

		EventTriggerListener.Get(InsectNest.gameObject).onDown = (GameObject go) =>
		{
			AudioManager.Instance.SoundPlay("sound_click");
			TweenManager.TweenRectTransformScale (go, 0.9f, 0.1f);
			EffectDisable effectTest = go.transform.Find ("tx_anniufankui_chongwu").GetComponent<EffectDisable>();
			if (effectTest)
			{
				effectTest.PlayEffect (1.5f);
			}
		};
		EventTriggerListener.Get(InsectNest.gameObject).onClick = OnInsectNest;
		EventTriggerListener.Get(InsectNest.gameObject).onUp = (GameObject go)=>{
			TweenManager.TweenRectTransformScale(go, 1f, 0.1f);
		};

		EventTriggerListener.Get(MapleStory.gameObject).onDown = (GameObject go) =>
		{
			AudioManager.Instance.SoundPlay("sound_click");
			TweenManager.TweenRectTransformScale (go, 0.9f, 0.1f);
			EffectDisable effectTest = go.transform.Find ("tx_anniufankui_maoxiandao").GetComponent<EffectDisable>();
			if (effectTest)
			{
				effectTest.PlayEffect (1.5f);
			}
		};
		EventTriggerListener.Get(MapleStory.gameObject).onClick = OnMapleStory;
		EventTriggerListener.Get(MapleStory.gameObject).onUp =(GameObject go)=>{
			TweenManager.TweenRectTransformScale(go, 1f, 0.1f);
		};

		EventTriggerListener.Get(HandBook.gameObject).onDown= (GameObject go) =>
		{
			AudioManager.Instance.SoundPlay("sound_click");
			TweenManager.TweenRectTransformScale (go, 0.9f, 0.1f);
			EffectDisable effectTest = go.transform.Find ("tx_anniufankui_chongwu").GetComponent<EffectDisable>();
			if (effectTest)
			{
				effectTest.PlayEffect (1.5f);
			}
		};
		EventTriggerListener.Get(HandBook.gameObject).onClick = OnHandBook;
		EventTriggerListener.Get(HandBook.gameObject).onUp = (GameObject go)=>{
			TweenManager.TweenRectTransformScale(go, 1f, 0.1f);
		};


		EventTriggerListener.Get(Set.gameObject).onDown = (GameObject go) =>
		{
			AudioManager.Instance.SoundPlay("sound_click");
			TweenManager.TweenRectTransformScale (go, 1.1f, 0.1f);
			EffectDisable effectTest = go.transform.Find ("tx_anniufankui_shezhi").GetComponent<EffectDisable> ();
			if (effectTest)
			{
				effectTest.PlayEffect (1.5f);
			}
		};
		EventTriggerListener.Get(Set.gameObject).onClick = Onset;
		EventTriggerListener.Get(Set.gameObject).onUp = (GameObject go)=>{
			TweenManager.TweenRectTransformScale(go, 1f, 0.1f);
		};


		EventTriggerListener.Get(FreeDiamond.gameObject).onDown = (GameObject go)=>{
			AudioManager.Instance.SoundPlay("sound_click");
			TweenManager.TweenRectTransformScale (go, 1.1f, 0.1f);
			EffectDisable effectTest = go.transform.Find ("tx_anniufankui_mianfeizhuanshi").GetComponent<EffectDisable> ();
			if (effectTest)
			{
				effectTest.PlayEffect (1.5f);
			}
		};
		EventTriggerListener.Get(FreeDiamond.gameObject).onClick = OnFreeDiamond;
		EventTriggerListener.Get(FreeDiamond.gameObject).onUp = (GameObject go)=>{
			TweenManager.TweenRectTransformScale(go, 1f, 0.1f);
		};


		EventTriggerListener.Get(Shop.gameObject).onDown = (GameObject go) =>
		{
			AudioManager.Instance.SoundPlay("sound_click");
			TweenManager.TweenRectTransformScale (go, 1.1f, 0.1f);
			EffectDisable effectTest = go.transform.Find ("tx_anniufankui_shangdian").GetComponent<EffectDisable>();
			if (effectTest)
			{
				effectTest.PlayEffect (1.5f);
			}
		};
		EventTriggerListener.Get(Shop.gameObject).onClick = OnShop;
		EventTriggerListener.Get(Shop.gameObject).onUp = (GameObject go)=>
		{
			TweenManager.TweenRectTransformScale(go, 1f, 0.1f);
		};


		EventTriggerListener.Get(Achie.gameObject).onDown = (GameObject go) =>
		{
			AudioManager.Instance.SoundPlay("sound_click");
			TweenManager.TweenRectTransformScale (go, 1.1f, 0.1f);
			EffectDisable effectTest = go.transform.Find ("tx_anniufankui_chengjiu ").GetComponent<EffectDisable>();
			if (effectTest)
			{
				effectTest.PlayEffect (1.5f);
			}
		};
		EventTriggerListener.Get(Achie.gameObject).onClick = Onachi;
		EventTriggerListener.Get(Achie.gameObject).onUp = (GameObject go)=>{
			TweenManager.TweenRectTransformScale(go, 1f, 0.1f);
		};

		// OnClick(OnToggleClick, i) stores i as the key that EventTriggerListener.GetKey later
		// returns. The lambdas use only go, so they do not capture the loop variable.
		for (int i = 0; i < roleIcon.Count; i++)
		{
			EventTriggerListener.Get(roleIcon [i]).onDown = (GameObject go) =>
			{
				AudioManager.Instance.SoundPlay("sound_click");
				TweenManager.TweenRectTransformScale (go, 1.1f, 0.1f);
				EffectDisable effectTest = go.transform.Find ("tx_anniufankui_kapai").GetComponent<EffectDisable>();
				if (effectTest)
				{
					effectTest.PlayEffect (1.5f);
				}
			};
			EventTriggerListener.Get(roleIcon[i]).OnClick(OnToggleClick, i);
			EventTriggerListener.Get(roleIcon [i]).onUp = (GameObject go)=>
			{
				TweenManager.TweenRectTransformScale(go, 1f, 0.1f);
			};
		}

		// For add and quit buttons the tween targets the button's parent, so the whole slot frame
		// scales. The key registered is the slot index.
		for (int i = 0; i < AddCharacter.Length; i++)
		{
			EventTriggerListener.Get(AddCharacter[i].gameObject).onDown = (GameObject go)=>
			{
				AudioManager.Instance.SoundPlay("sound_click");
				TweenManager.TweenRectTransformScale(go.transform.parent.gameObject, 0.9f, 0.1f);
				EffectDisable effectTest = go.transform.Find("tx_anniufankui_tianjiajiaose").GetComponent<EffectDisable>();
				if (effectTest)
				{
					effectTest.PlayEffect (1.5f);
				}
			};
			EventTriggerListener.Get(AddCharacter[i].gameObject).OnClick(OnaddRole, i);
			EventTriggerListener.Get(AddCharacter[i].gameObject).onUp = (GameObject go)=>{
				TweenManager.TweenRectTransformScale(go.transform.parent.gameObject, 1f, 0.1f);
			};
		}

		// Same wiring as the add buttons, with QuitRole as the click handler and the slot index as
		// key.
		for (int i = 0; i < QuitCharacter.Length; i++)
		{
			EventTriggerListener.Get(QuitCharacter[i].gameObject).onDown = (GameObject go)=>
			{
				AudioManager.Instance.SoundPlay("sound_click");
				TweenManager.TweenRectTransformScale(go.transform.parent.gameObject, 0.9f, 0.1f);
				EffectDisable effectTest = go.transform.Find("tx_anniufankui_tianjiajiaose").GetComponent<EffectDisable>();
				if (effectTest)
				{
					effectTest.PlayEffect (1.5f);
				}
			};
			EventTriggerListener.Get(QuitCharacter[i].gameObject).OnClick(QuitRole, i);
			EventTriggerListener.Get(QuitCharacter[i].gameObject).onUp = (GameObject go)=>
			{
				TweenManager.TweenRectTransformScale(go.transform.parent.gameObject, 1f, 0.1f);
			};
		}
			
		EventTriggerListener.Get(Adventrue.gameObject).onDown = (GameObject go) =>
		{
			AudioManager.Instance.SoundPlay("sound_click");
			TweenManager.TweenRectTransformScale (go, 1.1f, 0.1f);
			EffectDisable effectTest = go.transform.Find ("tx_anniufankui_maoxianjilu").GetComponent<EffectDisable>();
			if (effectTest)
			{
				effectTest.PlayEffect (1.5f);
			}
		};
		EventTriggerListener.Get(Adventrue.gameObject).onClick = OnRecord;
		EventTriggerListener.Get(Adventrue.gameObject).onUp = (GameObject go)=>{
			TweenManager.TweenRectTransformScale(go, 1f, 0.1f);
		};

		//游戏主界面第一次初始化
		InitAll();
	}

	/// <summary>
	/// Opens the shop on the tab given by index; SuregetSau passes 1. If Pad_Nest exists, its dress
	/// model is hidden so it does not show over the shop.
	/// </summary>
	public void OnUIClick(int index)
	{
		AudioManager.Instance.SoundPlay("sound_click");
		Pad_Shop pan = base.transform.parent.Find("Pad_Shop").GetComponent<Pad_Shop>();
		pan.ShowPad(true);
		//默认转到相应的选项卡
		pan.ChooseOnce(index);

		if (Pad_Nest.Instance)
		{
			Pad_Nest.Instance.DressModel.SetActive(false);
		}
	}

	/// <summary>
	/// The order of calls matters here. The battle heroes are loaded first, ShowRoles then rebuilds
	/// the slot models from currentUseCharacters, and the loop below reads the team back from those
	/// models.
	/// </summary>
	protected override void OnEnable()
	{
		InitAllData.LoadBattleHero();
		ShowRoles();
		SetAchiRedPoint();
		// Empty slots come back as -1 and are left unchanged in currentUseCharacters.
		int[] current = GetCurretSelectRoles().ToArray();
		for (int i = 0; i < current.Length; i++)
		{
			if (current[i] != -1)
			{
				GameAttribute.gameAttribute.currentUseCharacters[i] = GameAttribute.gameAttribute.allCharacters[current[i]].Clone();
				InitAllData.LoadBattleHero();
			}
		}

		// Food needed to level hero 20002 from level 0.
		int foodNum = DataBase.Instance.GetLevelUpDataByLevel(20002, 0).level_need_num;
		// Guide step 41 opens only when all of these hold: isMoveOne is set, hero 20002 is still
		// level 0, big steps 2 and 4 are used, step 5 is unused, and the player has at least
		// foodNum food.
		if (GameStartScripts.isMoveOne && GlobalData.GetAllCharacterInfosById(20002).level == 0 && !NoviceGuide.Instance.IsUnusedBigStep(2) && !NoviceGuide.Instance.IsUnusedBigStep(4) && 
			PlayerData.GetInstance().food >= foodNum && NoviceGuide.Instance.IsUnusedBigStep(5))
		{
			NoviceGuide.Instance.OpenTeachIndex (41);
		}

		if (GameStartScripts.isMoveOne)
		{
			CheckPopPackage ();
		}
	}

	/// <summary>
	/// Does nothing while a guide lesson runs, or when packageIndex equals noPopPackageIndex.
	/// Otherwise the first pass pops a package and sets the first-entry flag, and later passes pop
	/// one only on achievement growth.
	/// </summary>
	public void CheckPopPackage()
	{
		if (NoviceGuide.Instance.IsTeach ())
		{
			return;
		}

		if (GameAttribute.gameAttribute.packageIndex != GameAttribute.gameAttribute.noPopPackageIndex)
		{
			if (!PlayerData.GetInstance ().isFirstInPop)
			{
				PlayerData.GetInstance ().SetIsFirstInPop (true);
				var package = UIManager.Instance.GetPad ("Pad_Package") as Pad_Package;

				//根据时间变化给礼包索引
				package.packageType = (int)(PlayerData.GetInstance ().nowData.z % 5);

				package.ShowPad (true);
				Debug.Log ("弹弹弹弹弹弹弹 弹出当日第一次进入主界面 礼包  从至尊礼包到补给礼包每天更换");
			}
			else if (achievementCount - PlayerData.GetInstance ().achievementCount >= 2)
			{
				PlayerData.GetInstance ().SetachievementCount (achievementCount);

				// The integer Random.Range excludes its upper bound, so this type falls in 0 to 5,
				// one more value than the first-entry path can give.
				var package = UIManager.Instance.GetPad ("Pad_Package") as Pad_Package;
				package.packageType = Random.Range (0, 6);
				package.ShowPad (true);
				Debug.Log ("弹弹弹弹弹弹弹 成就超过2次，进入主界面 弹出礼包   特价礼包/豪华礼包/至尊礼包中的一个");
			}

	    }
	}

	/// <summary>
	/// Removing the timer stops CoolDown from firing while the pad is hidden. Resetting timerID to
	/// -1 also makes any PlayAction already started do nothing.
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable ();

		if (timerID != -1)
		{
			TimerManager.RemoveTimerEvent (timerID);
			timerID = -1;
		}
	}

	/// <summary>
	/// The text is set and shown only when isShowNetInfo is true; otherwise the call has no effect.
	/// </summary>
	public void ShowNetConnectInfo(string info)
	{
		if (isShowNetInfo)
		{
			text_netInfo.text = info;
			text_netInfo.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Refreshes the gold display and copies the slot models' heroes into currentUseCharacters.
	/// Update has an empty body in this class.
	/// </summary>
	private void InitAll()
	{
		var pad = UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy;
		pad.ShowGold();

		Update();

		//刷新使用上阵角色
		int[] current = GetCurretSelectRoles ().ToArray ();
		for (int i = 0; i < current.Length; i++)
		{
			if (current [i] != -1)
			{
				GameAttribute.gameAttribute.currentUseCharacters [i] = GameAttribute.gameAttribute.allCharacters [current[i]].Clone ();
			}
		}
	}

	/// <summary>
	/// Looks up Pad_Shop as a sibling under this pad's parent, so the two must share a parent.
	/// </summary>
	private void OnShop(GameObject ot)
	{

		Pad_Shop pan = base.transform.parent.Find("Pad_Shop").GetComponent<Pad_Shop>();
		pan.ShowPad(true);
	}

	private void Onachi(GameObject ot)
	{	
		Pad_achievement pan = base.transform.parent.Find("Pad_achievement").GetComponent<Pad_achievement>();
		pan.ShowPad(true);
	}
	private void OnRecord(GameObject ot)
	{
		Pad_AdventrueRecorda pan = base.transform.parent.Find("Pad_AdventrueRecorda").GetComponent<Pad_AdventrueRecorda>();
		pan.ShowPad(true);

	}
	/// <summary>
	/// Reports the current guide step, refreshes gold and opens the nest pad. It then deactivates
	/// this pad, which runs OnDisable and removes the idle timer.
	/// </summary>
	private void OnInsectNest(GameObject Ot)
	{
		NoviceGuide.Instance.CallBackTeach(NoviceGuide.Instance.GetTeachIndex());
		var buyPad = UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy;
		buyPad.ShowGold();
		var petPad = GameManager.Instance.uiManager.GetPad("Pad_Nest") as Pad_Nest;
		petPad.ShowPad(true);
		gameObject.SetActive(false);
	}

	private void Onset(GameObject Ot)
	{
		var setPad = GameManager.Instance.uiManager.GetPad("Pad_Set") as Pad_Set;
		setPad.ShowPad(true);
	}

	/// <summary>
	/// 拿到点击免费钻石按钮回调函数  广告
	/// </summary>
	/// <param name="Ot">Ot.</param>
	private void OnFreeDiamond(GameObject Ot)
	{
		// A wait prefab goes under the button's parent and is destroyed as soon as the caching
		// callback returns, whatever the result. Only the result "success" goes on to play the
		// video.
		GameObject wait = LoadTools.CreateUIPrefab ("UIPrefabs/UI_Wait", Vector2.zero, Ot.transform.parent.gameObject);

		AdsManager.Instance.CacheVideo ((str) =>
			{
				DestroyImmediate(wait);
				if (str.Equals("success"))
				{
					// The diamond, dialog, analytics event and sound follow only "success", and
					// "fail" shows an error dialog. Any other result string shows nothing.
					AdsManager.Instance.ShowVideo ((strr) =>
						{
							if (strr.Equals("success"))
							{
								PlayerData.GetInstance().SetDiamond(1);
								var confirm = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
								string str_Info = "获得钻石x1！";
								confirm.ShowConfirm(string.Empty, str_Info, "确定");
								TalkingDataManager.Instance.OnEvent(ItemType.diamond, 1, 0, "观看广告");
								AudioManager.Instance.SoundPlay("sound_item_get");
							}
							if (strr.Equals("fail"))
							{
								var confirm = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
								string str_Info = "播放广告失败！";
								confirm.ShowConfirm(string.Empty, str_Info, "确定");
							}
						});
				}
			});
	}

	/// <summary>
	/// 打开图鉴按钮
	/// </summary>
	/// <param name="Ot">Ot.</param>
	private void OnHandBook(GameObject Ot)
	{
		var buyPad = UIManager.Instance.GetPad("Pad_Buy") as Pad_Buy;
		buyPad.ShowGold();
		var petPad = GameManager.Instance.uiManager.GetPad("Pad_Pet") as Pad_Pet;
		petPad.ShowPad(true);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Each filled slot is re-cloned from allCharacters with its HP reset. At the first empty slot
	/// shortbattle is shown and the method returns before Pad_Prewarprops opens, but slots before
	/// the empty one have already been updated.
	/// </summary>
	private void OnMapleStory(GameObject Ot)
	{
		int[] current = GetCurretSelectRoles ().ToArray ();
		for (int i = 0; i < current.Length; i++)
		{
			if (current [i] != -1)
			{
				GameAttribute.gameAttribute.currentUseCharacters [i] = GameAttribute.gameAttribute.allCharacters [current[i]].Clone ();
				//刷新血量
				GameAttribute.gameAttribute.currentUseCharacters [i].InitHp ();
			}
			else
			{
				shortbattle.SetActive (true);
				return;
			}
		}

		//查看队伍
		var pan = base.transform.parent.Find("Pad_Prewarprops").GetComponent<Pad_Prewarprops>();
		pan.ShowPad(true);

		// Reports the guide step. If the big step is now TEACH_BATTLE, the current teach index is
		// opened again.
		NoviceGuide.Instance.CallBackTeach(NoviceGuide.Instance.GetTeachIndex());
		if (NoviceGuide.Instance.GetBigTeachIndex() == TeachStepType.TEACH_BATTLE)
		{
			NoviceGuide.Instance.OpenTeachIndex(NoviceGuide.Instance.GetTeachIndex());
		}
	}
	//显示角色

	public void ShowRoles()
	{
		for (int i = 0; i < roleIcon.Count; i++)
		{
			// Icon i reads allCharacters[i], so roleIcon must not hold more entries than
			// allCharacters.
			SetImageSprite (roleIcon [i].transform.Find ("Background").GetComponent<Image> (), GameAttribute.gameAttribute.allCharacters [i].headIconName);
			roleIcon [i].transform.Find ("level").GetComponent<Text> ().text =  GameManager.Instance.gameAttribute.allCharacters[i].level + "";
			roleIcon [i].transform.Find ("Checkmark").gameObject.SetActive (GameManager.Instance.gameAttribute.IsRoleBattle(GameManager.Instance.gameAttribute.allCharacters[i].hero_id));
		}

		for (int i = 0; i < RoleParentObj.Length; i++)
		{
			// Only the first model under each holder is removed. DestroyImmediate is used so the
			// holder is already empty when the spawn and CheckAddBtnClose steps below count
			// children.
			if (RoleParentObj [i].transform.GetChild (0).childCount > 0)
			{
				DestroyImmediate (RoleParentObj [i].transform.GetChild (0).GetChild (0).gameObject);
			}

		} 
		for (int i = 0; i < GameManager.Instance.gameAttribute.currentUseCharacters.Length; i++)
		{
			// A null slot stays empty, so CheckAddBtnClose shows its add button.
			if (GameManager.Instance.gameAttribute.currentUseCharacters [i] == null)
			{
				continue;
			}
			// Level 0 heroes show as an egg with their egg material applied to the
			// "model_egg_xiaohuang" child. Their acs entry is null, so eggs get no idle action.
			if (GameManager.Instance.gameAttribute.currentUseCharacters[i].level == 0)
			{
				string egg_name = GameAttribute.gameAttribute.currentUseCharacters [i].GetHeroAttribute ().mode_egg_name;
				GameObject modle_egg = LoadTools.CreatePrefab ("RolePrefabs/" + egg_name, new Vector3 (0, 0, 0), RoleParentObj [i].transform.GetChild (0).gameObject);
				modle_egg.GetComponentInChildren<BoxCollider> ().enabled = false;
				string material_name = "EggMaterials/"+ GameAttribute.gameAttribute.currentUseCharacters[i].GetHeroAttribute().mode_egg_material;
				LoadTools.ChanageMaterials (modle_egg.transform.Find ("model_egg_xiaohuang").gameObject, material_name);
				PlayerTrigger trigger = modle_egg.GetComponentInChildren<PlayerTrigger> ();
				if (trigger != null)
				{
					//PlayTrigger 中添加角色ID
					trigger.playerID = GameManager.Instance.gameAttribute.currentUseCharacters[i].hero_id;
				}

				// Models are placed at the holder's origin, scaled by 100 and turned 180° about Y.
				modle_egg.transform.localPosition = new Vector3 (0, 0, 0);
				modle_egg.transform.localScale = new Vector3 (100, 100, 100);
				modle_egg.transform.Rotate (new Vector3 (0, 180, 0));

				acs [i] = null;
			}
			else
			{
				string main_name = GameAttribute.gameAttribute.currentUseCharacters [i].GetHeroAttribute ().mode_name;
				// A non-empty modelChangedName replaces the default mode_name prefab.
				if(!GameAttribute.gameAttribute.currentUseCharacters[i].modelChangedName.Equals(string.Empty)){
					main_name = GameAttribute.gameAttribute.currentUseCharacters[i].modelChangedName;
				}

				GameObject model_xiaohuang_main = LoadTools.CreatePrefab ("RolePrefabs/" + main_name, new Vector3 (0, 0, 0), RoleParentObj [i].transform.GetChild (0).gameObject);
				model_xiaohuang_main.GetComponentInChildren<BoxCollider> ().enabled = false;
				PlayerTrigger trigger = model_xiaohuang_main.GetComponentInChildren<PlayerTrigger> ();
				if (trigger != null)
				{
					//PlayTrigger 中添加角色ID
					trigger.playerID = GameManager.Instance.gameAttribute.currentUseCharacters[i].hero_id;
				}

				model_xiaohuang_main.transform.localPosition = new Vector3 (0, 0, 0);
				model_xiaohuang_main.transform.localScale = new Vector3 (100, 100, 100);
				model_xiaohuang_main.transform.Rotate (new Vector3 (0, 180, 0));
				acs [i] = model_xiaohuang_main.GetComponent<AnimatorController_Character>();
			}

		}
		CheckAddBtnClose ();
		// After two seconds the coroutine registers the repeating idle-action timer and stores its
		// id in timerID.
		StartCoroutine (PlayLoopModelAction ());
	}

	/// <summary>
	/// With a null hero it returns and leaves the four texts as they were.
	/// </summary>
	public void ShowAttribute(CharacterInfos hero)
	{
		if (hero == null)
		{
			return;
		}

		m_hp.text = hero.GetMaxHp().ToString();
		m_attack.text = hero.GatActualAttack().ToString();	
		m_level.text = hero.level.ToString();
		m_name.text = hero.GetHeroAttribute ().name;

	}
		
	protected override void Update()
	{
		
	} 

	/// <summary>
	/// Closes the team-not-full notice that OnMapleStory shows.
	/// </summary>
	public void Onsure()
	{
		shortbattle.SetActive(false);
	}

	//开始游戏按钮
	public void GameStart1( )
	{
		AudioManager.Instance.SoundPlay("sound_click");
		// Starting costs 5 physical strength. With less, a confirm dialog offers SuregetSau, which
		// opens shop tab 1, or CancelFeed, which only plays a sound.
		if (PlayerData.GetInstance().physical_strength >= 5)
		{
			StartCoroutine (startGame ());
		}
		else
		{
			var foods = DataBase.Instance.GetShopDataByItemType(8);
			var food = foods[foods.Length - 1];
			var confirm = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
			string str_Info = "不足,是否购买?";
			confirm.ShowConfirmAndCancel(ItemType.physical_strength, 0, "体力不足", str_Info, "确定", SuregetSau, "取消", CancelFeed);
		}
	}

	/// <summary>
	/// Waits 0.15 s before running. It sets normal mode, resets the combat records and passes -5 to
	/// SetPhysicalStrength, matching the 5 checked in GameStart1. It then starts the jump to the
	/// "Running" scene, applies the prewar props and reports the guide step.
	/// </summary>
	IEnumerator startGame()
	{
		yield return new WaitForSeconds (0.15f);
		//重置战斗记录数据
		GlobalData.s_playMode = GlobalData.Mode_Normal;
		GlobalData.ResetCombatProceeds ();
		PlayerData.GetInstance().SetPhysicalStrength(-5);

		Pad_Loading.StartJumpScene ("Running");
			
		Pad_Prewarprops.Instance.UseAndStart ();

		NoviceGuide.Instance.CallBackTeach(NoviceGuide.Instance.GetTeachIndex());
	}

	/// <summary>
	/// Opens shop tab 1 and hides the prewar-props pad so the shop is not covered.
	/// </summary>
	private void SuregetSau()
	{
		AudioManager.Instance.SoundPlay("sound_click");
		OnUIClick(1);
		Pad_Prewarprops.Instance.gameObject.SetActive(false);
	}

	private void CancelFeed()
	{
		AudioManager.Instance.SoundPlay("sound_click");
	}
		

	/// <summary>
	/// Example: the panel is at y -400 and 300 high, so it tweens to -100 in 0.35 s. The tween's
	/// OnComplete clears roleSelectMoving.
	/// </summary>
	private void OnaddRole(GameObject Ot)
	{
		if (!isSelectRole && !roleSelectMoving) {

			roleSelectMoving = true;

			int key = EventTriggerListener.GetKey (Ot);
			roleParentIndex = key;
			float tempPosY = roleSelecting.localPosition.y;
			roleSelecting.DOLocalMoveY (tempPosY + roleSelecting.rect.height, 0.35f).OnComplete(()=>{
				roleSelectMoving = false;
			});

			isSelectRole = true;
		}
	}

	/// <summary>
	/// Slides the panel back down by its height. OnToggleClick, its caller, then sets isSelectRole
	/// to false right after this sets it to true.
	/// </summary>
	private void OnClickMoves()
	{
		roleSelectMoving = true;
		float tempPosY = roleSelecting.localPosition.y;
		roleSelecting.DOLocalMoveY (tempPosY - roleSelecting.rect.height, 0.35f).OnComplete(()=>{
			roleSelectMoving = false;
		});
		isSelectRole = true;
	}

	/// <summary>
	/// The key is the slot index. Example: playerID 10003 gives 3 - 1 = 2, so roleIcon[2] is
	/// unchecked and made clickable again.
	/// </summary>
	private void QuitRole(GameObject Ot)
	{
		int key = EventTriggerListener.GetKey (Ot);

		if (RoleParentObj [key].transform.childCount > 0)
		{
			GameObject getChild = RoleParentObj [key].transform.GetChild (0).GetChild (0).gameObject;
			if (getChild != null)
			{
				PlayerTrigger trigger = getChild.GetComponentInChildren<PlayerTrigger> ();
				if (trigger != null)
				{
					int modelID = trigger.playerID % 10000 - 1;

					//对UIicon的勾选进行处理
					roleIcon [modelID].transform.FindChild ("Checkmark").gameObject.SetActive (false);
					roleIcon [modelID].transform.GetComponent<Image> ().raycastTarget = true;

					// The model slides to x -1000 over 0.5 s and is destroyed after the same 0.5
					// s, so it leaves the screen first. Until then the holder still counts it as a
					// child.
					getChild.transform.DOLocalMoveX (-1000f, 0.5f);

					Destroy (getChild, 0.5f);

					AddCharacter [key].gameObject.SetActive (true);
					QuitCharacter [key].gameObject.SetActive (false);

					// Clears the slot in memory and writes -1 for it into the saved battle data,
					// when that data exists.
					GameAttribute.gameAttribute.currentUseCharacters [key] = null;

					int[] datas = GlobalData.GetBattlePlayerIndexData ();
					if (datas != null)
					{
						datas [key] = -1;
						GlobalData.SaveBattlePlayerIndexData ("BattlePlayer", datas);
					}
				}
			}
		}
		else
		{
			Debug.LogError ("删除角色异常");
		}
	}

	/// <summary>
	/// True on the frame the left mouse button is released, or on the frame the first touch ends.
	/// </summary>
	public static bool TouchEnd()
	{
		if(Input.GetMouseButtonUp (0))
		{
			return true;
		}
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				return true;
			}
		}

		return false;
	}

	private void SetModleHide(bool istrue)
	{
		for (int i = 0; i < RoleParentObj.Length; i++)
		{
			RoleParentObj [i].SetActive (istrue);
		}
	}

	public void OpenOnClikePadBtn(GameObject button)
	{
		button.SetActive(true);
	}

	public void QuitPadBut(GameObject Button)
	{
		Button.SetActive(false);
		SetModleHide(true);
	}

	/// <summary>
	/// Counts every achievement whose requirement matches. The red point shows when any matching
	/// achievement is not yet complete.
	/// </summary>
	public void SetAchiRedPoint()
	{
		AchiRedPoint.SetActive(false);
		AchievementData[] achiData = DataBase.Instance.AchievementDatas;
		achievementCount = 0;
		for (int i = 0; i < achiData.Length; i++)
		{
			if (AchievementManager.RequirementMatch(achiData[i]))
			{
				achievementCount++;
			}

			if (AchievementManager.RequirementMatch(achiData[i]) && !AchievementManager.IsAchiComplete(achiData[i].Achi_IndexID))
			{
				AchiRedPoint.SetActive(true);
			}
		}
	}

	#region 回调函数

	/// <summary>
	/// The key is the roleIcon index, which is also the allCharacters index. The panel slides back
	/// down before the checks, so it closes even when the pick is rejected.
	/// </summary>
	private void OnToggleClick(GameObject Te)
	{
		AudioManager.Instance.SoundPlay("sound_click");
		int key = EventTriggerListener.GetKey(Te);
		OnClickMoves();

		isSelectRole = false;

		//判断选择的角色是否已经在
		if (Te.transform.FindChild("Checkmark").gameObject.activeSelf)
		{
			return;
		}

		//判断队伍队满了
		if(GetCurrentSelectRolesCount() >= 3)
		{
			return;
		}

		if (GameAttribute.gameAttribute.allCharacters[key].level == 0)
		{
			string egg_name = GameAttribute.gameAttribute.allCharacters [key].GetHeroAttribute ().mode_egg_name;
			model = LoadTools.CreatePrefab ("RolePrefabs/" + egg_name, new Vector3 (0, 0, 0), RoleParentObj [roleParentIndex].transform.GetChild (0).gameObject);
			model.GetComponentInChildren<BoxCollider> ().enabled = false;
			PlayerTrigger trigger = model.GetComponentInChildren<PlayerTrigger> ();
			if (trigger != null)
			{
				trigger.playerID = GameAttribute.gameAttribute.allCharacters [key].hero_id;
			}

			// New models start at x -1000 and z -60 and slide to x 0 over 1 s. Eggs keep rotation
			// 0, while full models turn 180° about Y.
			model.transform.localPosition = new Vector3 (-1000, 0, -60);
			model.transform.localScale = new Vector3 (100, 100, 100);
			model.transform.Rotate (new Vector3 (0, 0, 0));
			model.transform.DOLocalMoveX (0f, 1f);

			string material_name = "EggMaterials/" + GameAttribute.gameAttribute.allCharacters [key].GetHeroAttribute ().mode_egg_material;
			LoadTools.ChanageMaterials (model.transform.Find ("model_egg_xiaohuang").gameObject, material_name);

			roleIcon [key].transform.FindChild ("Checkmark").gameObject.SetActive (true);
			CheckAddBtnClose ();

			acs [roleParentIndex] = null;
		}
		else
		{
			string main_name = GameAttribute.gameAttribute.allCharacters [key].GetHeroAttribute ().mode_name;
			if(!GameAttribute.gameAttribute.allCharacters[key].modelChangedName.Equals(string.Empty))
			{
				main_name = GameAttribute.gameAttribute.allCharacters [key].modelChangedName;
			}
			GameObject   model_xiaohuang_main = LoadTools.CreatePrefab ("RolePrefabs/" + main_name, new Vector3 (0, 0, 0), RoleParentObj [roleParentIndex].transform.GetChild (0).gameObject);
			model_xiaohuang_main.GetComponentInChildren<BoxCollider> ().enabled = false;
			PlayerTrigger trigger = model_xiaohuang_main.GetComponentInChildren<PlayerTrigger> ();
			if (trigger != null)
			{
				trigger.playerID = GameAttribute.gameAttribute.allCharacters [key].hero_id;
			}

			model_xiaohuang_main.transform.localPosition = new Vector3 (-1000,0, -60);
			model_xiaohuang_main.transform.localScale = new Vector3 (100, 100, 100);
			model_xiaohuang_main.transform.Rotate (new Vector3 (0, 180, 0));
			model_xiaohuang_main.transform.DOLocalMoveX (0f, 1f);

			roleIcon [key].transform.FindChild ("Checkmark").gameObject.SetActive (true);
			CheckAddBtnClose ();

			acs [roleParentIndex] = model_xiaohuang_main.GetComponent<AnimatorController_Character>();
		}

		//存储上阵角色
		int[] current = GlobalData.GetBattlePlayerIndexData();
		current[roleParentIndex] = key;
		GlobalData.SaveBattlePlayerIndexData("BattlePlayer", current);

		GameAttribute.gameAttribute.currentUseCharacters[roleParentIndex] = GameAttribute.gameAttribute.allCharacters[key].Clone();

		// A join voice plays for the five listed hero types only; other heroes join without a
		// voice.
		if (GameAttribute.gameAttribute.allCharacters[key].hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_XIAOHONG))
		{
			AudioManager.Instance.SoundPlay("voice_xiaohong_join");
		}
		if (GameAttribute.gameAttribute.allCharacters[key].hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_XIAOHUANG))
		{
			AudioManager.Instance.SoundPlay("voice_xiaohuang_join");
		}
		if (GameAttribute.gameAttribute.allCharacters[key].hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_WONIU))
		{
			AudioManager.Instance.SoundPlay("voice_woniu_join");
		}
		if (GameAttribute.gameAttribute.allCharacters[key].hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_JIAKECHONG))
		{
			AudioManager.Instance.SoundPlay("voice_jiakechong_join");
		}
		if (GameAttribute.gameAttribute.allCharacters[key].hero_id == System.Convert.ToInt32(GlobalData.HeroType.HERO_SHIKELANG))
		{
			AudioManager.Instance.SoundPlay("voice_shikelang_join");
		}

		OnApplicationQuit ();
	}

	/// <summary>
	/// Builds exactly one entry per RoleParentObj, in slot order. For each slot it reads the
	/// holder's first model, takes its PlayerTrigger, and maps playerID to an allCharacters index
	/// (10001 → 0). A slot with no model or no trigger gives -1.
	/// </summary>
	public List<int> GetCurretSelectRoles()
	{
		List<int> roles = new List<int> ();
		for (int i = 0; i < RoleParentObj.Length; i++)
		{
			if (RoleParentObj [i].transform.childCount > 0)
			{
				GameObject getChild = RoleParentObj [i].transform.GetChild (0).gameObject;
				if (getChild != null && getChild.transform.childCount > 0)
				{
					PlayerTrigger trigger = getChild.transform.GetChild (0).GetComponentInChildren<PlayerTrigger> ();
					if (trigger != null)
					{
						int modelID = trigger.playerID % 10000 - 1;
						roles.Add (modelID);
						continue;
					}
				}
			}

			roles.Add (-1);

		}

		return roles;
	}

	/// <summary>
	/// Counts the entries that are not -1. OnToggleClick uses this to enforce the limit of three.
	/// </summary>
	public int GetCurrentSelectRolesCount()
	{
		List<int> current = GetCurretSelectRoles ();
		int count = 0;
		foreach (int id in current)
		{
			if (id != -1)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Each slot needs a holder child, because GetChild(0) throws otherwise. A holder with a model
	/// shows the quit button, and an empty holder shows the add button.
	/// </summary>
	public void CheckAddBtnClose()
	{
		for (int i = 0; i < RoleParentObj.Length; i++)
		{
			GameObject getChild = RoleParentObj [i].transform.GetChild (0).gameObject;
			if (getChild != null)
			{
				if (getChild.transform.childCount > 0)
				{
					AddCharacter [i].gameObject.SetActive (false);
					QuitCharacter [i].gameObject.SetActive (true);
				}
				else
				{
					AddCharacter [i].gameObject.SetActive (true);
					QuitCharacter [i].gameObject.SetActive (false);
				}
			}
		}
	}

	void OnApplicationQuit()
	{

	}

	#endregion

	#region 角色选择界面的模型循环动作播放

	/// <summary>
	/// The first idle action waits two seconds plus one timer interval. The stored timerID lets
	/// OnDisable remove the timer.
	/// </summary>
	public IEnumerator PlayLoopModelAction()
	{
		yield return new WaitForSeconds (2f);
		timerID = TimerManager.CreateTimerEvent (CoolDown, 10f, true);

	}
	private void CoolDown()
	{
		StartCoroutine (PlayAction ());
	}

	/// <summary>
	/// The waits run in sequence, one after another. With models in all three slots, slot 0 acts at
	/// 0 s, slot 1 after a 2 s wait (2 s total) and slot 2 after a further 4 s (6 s total). Empty
	/// or egg slots add no wait.
	/// </summary>
	private IEnumerator PlayAction()
	{
		if (timerID != -1)
		{
			for (int i = 0; i < acs.Length; i++)
			{
				if (acs [i] != null)
				{
					yield return new WaitForSeconds (2f * i);
					// The slot is checked again after the wait, because QuitRole or ShowRoles may
					// have destroyed or replaced the model meanwhile. Unity compares destroyed
					// objects equal to null.
					if (acs [i] == null)
					{
						continue;
					}
					acs [i].UIAction ();
				}
			}
		}
		yield return null;
	}

	#endregion

	/// <summary>
	/// Opens the package pad without changing its packageType, unlike CheckPopPackage.
	/// </summary>
	private void ShowPackagePad(GameObject on)
	{
		var package = UIManager.Instance.GetPad ("Pad_Package") as Pad_Package;
		package.ShowPad (true);
	}

	/// <summary>
	/// Opens the redeem-code pad.
	/// </summary>
	private void ShowRedeemCodePad(GameObject go)
	{
		var redeemCode = UIManager.Instance.GetPad ("Pad_RedeemCode") as Pad_RedeemCode;
		redeemCode.ShowPad (true);
	}
}
