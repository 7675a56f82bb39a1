/*
 * Builds the achievement list panel. Each refresh destroys the previous rows and sorts every
 * achievement into claimed, ready-to-claim and in-progress groups, keeping only the first
 * unclaimed one of each type. Rows are then created in the order ready, then in progress (only
 * types not already ready), then claimed, and the scroll content is resized. Claiming goes through
 * the payment manager with the reward's commodity index; on success the achievement is marked
 * complete, the row slides away and the list is rebuilt.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pad_achievement : PadBase
{
    #region 变量

    /// <summary> 成就成果 </summary>
    private AchievementData[] achiData;

    /// <summary> item列表 </summary>
    private List<AchiInfo> AchieItemList = new List<AchiInfo>();

    /// <summary> 可以领取列表 </summary>
    private List<AchievementData> WaitReceiveList = new List<AchievementData>();

    /// <summary> 未完成列表 </summary>
    private List<AchievementData> NotCompleteList = new List<AchievementData>();

    /// <summary> 已完成列表 </summary>
    private List<AchievementData> CompleteList = new List<AchievementData>();

    /// <summary> cnotent的RectTransform </summary>
    private RectTransform contentTrans;

    /// <summary> item预制 </summary>
    private GameObject achievement;

    #endregion 变量

    /// <summary>
    /// Set in Awake; rows call back through it, so they reach whichever panel woke last.
    /// </summary>
    private static Pad_achievement _instance;

    public static Pad_achievement Instance
    {
        get { return _instance; }
    }

    protected override void Awake()
    {
        // The content transform and row prefab are resolved once here and reused by every refresh.
        contentTrans = transform.Find("Panel/achiList").GetComponent<RectTransform>();
        achievement = Resources.Load("UIPrefabs/achievement") as GameObject;
        achiData = DataBase.Instance.AchievementDatas;
        _instance=this;

        base.Awake();
    }

    protected override void OnEnable()
    {
        RefreshView();
        base.OnEnable();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void RefreshView()
    {
        // Walks backwards so that RemoveAt does not shift entries still to be visited.
        for (int i = AchieItemList.Count - 1; i >= 0; i--)
        {
            Destroy(AchieItemList[i].gameObject);
            AchieItemList.RemoveAt(i);
        }

        WaitReceiveList.Clear();
        NotCompleteList.Clear();
        CompleteList.Clear();
        foreach (var data in achiData)
        {
            if (!AchievementManager.IsAchiComplete(data.Achi_IndexID))
            {
                if (AchievementManager.RequirementMatch(data))
                {
                    // First-per-type filter: an empty list simply takes the entry; otherwise x
                    // counts entries until one shares the type, and the entry is appended only if
                    // x reaches the list length. For example, with types A, A, B all ready, the
                    // first A is added directly and then matches itself, so it is not added twice.
                    // The second A matches at index 0 and is dropped, and B matches nothing, so x
                    // reaches 1 and B is added.
                    if (WaitReceiveList.Count == 0)
                    {
                        WaitReceiveList.Add(data);
                    }

                    int x = 0;
                    for (int i = 0; i < WaitReceiveList.Count; i++)
                    {
                        if (WaitReceiveList.Count != 0)
                        {
                            if (data.Achi_Type == WaitReceiveList[i].Achi_Type)
                            {
                                break;
                            }
                        }
                        x++;
                    }

                    if (x == WaitReceiveList.Count)
                    {
                        WaitReceiveList.Add(data);
                    }
                }
                else
                {
                    // Same first-per-type filter, applied to achievements whose requirement is not
                    // yet met.
                    if (NotCompleteList.Count == 0)
                    {
                        NotCompleteList.Add(data);
                    }

                    int X = 0;
                    for (int i = 0; i < NotCompleteList.Count; i++)
                    {
                        if (NotCompleteList.Count != 0)
                        {
                            if (data.Achi_Type == NotCompleteList[i].Achi_Type)
                            {
                                break;
                            }
                        }

                        X++;
                    }

                    if (X == NotCompleteList.Count)
                    {
                        NotCompleteList.Add(data);
                    }
                }
            }
            else
            {
                // Claimed achievements are all kept, with no per-type filter.
                CompleteList.Add(data);
            }
        }

        SortList();
        //设置遮罩区域大小
        RefreshListMaskArea(AchieItemList.Count);
    }

    public void btnCompleteOnClick(achieItem item)
    {
        // The reward is granted through the payment manager rather than directly; this method only
        // reacts to the result.
        IpaManager.Instance.StartPay(item.achiData.AchiCommodity_IndexID,
          (result, type) =>
          {
              if (result == PayResult.kPaySuccess)
              {   
                  AchievementManager.SetAchiComplete(item.achiData.Achi_IndexID);
                  // The list is rebuilt only after the 0.5 s slide ends, and that rebuild destroys
                  // this row.
                  item.gameObject.transform.DOLocalMoveX(-1000, 0.5f).OnComplete(() =>
                  {
                      RefreshView();
                  });
                  Pad_GameStart.Instance.SetAchiRedPoint();

                  var pd = UIManager.Instance.GetPad("Pad_Buy");
                  if (pd)
                  {
                      Pad_Buy buy = pd as Pad_Buy;
                      buy.ShowGold();
                  }
                  ShopData data = DataBase.Instance.GetShopDataByIndex(item.achiData.AchiCommodity_IndexID);
                  Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                  string txt = string.Empty;
                  // Message text depends on prop type: 1 means gold, 2 diamonds, and 5 a fashion
                  // item looked up by prop ID. Any other type leaves the message empty.
                  if (data.Prop_type01 == 1)
                  {
                      txt = string.Format("获得金币x" + data.Prop_numb01 + "!");
                  }
                  else if (data.Prop_type01 == 2)
                  {
                      txt = string.Format("获得钻石x" + data.Prop_numb01 + "!");
                  }
                  else if (data.Prop_type01 == 5)
                  {
                      FashionData fashion = DataBase.Instance.GetFashionDataByDressIndex(data.Prop_ID01);
                      txt = string.Format("获得" + fashion.name + "!");
                  }

                  dialog.ShowConfirm(string.Empty, txt, "确定", null);
              }
              else if (result == PayResult.kPayItemOverflow)
              {
                  Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                  string txt = "领取成就奖励后，物品数量将超出上限，无法领取!";
                  dialog.ShowConfirm(string.Empty,txt , "确定", null);
              }
          }
        );
    }



    #region 刷新列表遮罩区域 

    /// <summary>
    /// 设置成就界面遮罩区域
    /// </summary>
    /// <param name="count">列表数量</param>
    private void RefreshListMaskArea(int count)
    {
        // Five rows fit without growing the content. Each extra row adds 175 of height, and the
        // content moves down by half of that; for example, 8 rows give height 525 and y = 3 * -175
        // / 2 = -262 in integer division. With five or fewer rows only the position is reset, and
        // the height stays as it was.
        if(count > 5)
        {
            contentTrans.sizeDelta = new Vector2(0, (count - 5) * 175);
            contentTrans.transform.localPosition = new Vector3(0, (count - 5) * -175 / 2, 0);
        }
        else
        {
            contentTrans.transform.localPosition = Vector3.zero;
        }
      
    }

    #endregion

    #region 刷新列表

    /// <summary>
    /// 設置列表，將所有未完成的添加到列表
    /// </summary>
    private void SortList()
    {
        foreach (var data in WaitReceiveList)
        {
            AddToAchiList(data);
        }

        foreach (var data in NotCompleteList)
        {

            // 過濾與 WaitReceiveList 同類型的成就
            int x = 0;
            // An in-progress achievement is listed only when no ready achievement shares its type.
            for (int i = 0; i < WaitReceiveList.Count; i++)
            {
                if (data.Achi_Type == WaitReceiveList[i].Achi_Type)
                {
                    break;
                }

                x++;
            }

            if (x == WaitReceiveList.Count)
            {
                AddToAchiList(data);
            }
        }

        foreach (var data in CompleteList)
        {
            AddToAchiList(data);
        }
    }

    /// <summary>
    /// 將成就添加到列表
    /// </summary>
    /// <param name="data">成就數據</param>
    private void AddToAchiList(AchievementData data)
    {
        AchiInfo ai = new AchiInfo();
        // Rows are parented under the content with unit scale and zero local position; this method
        // does not place rows individually.
        ai.gameObject = Instantiate(achievement);
        achieItem item = ai.gameObject.GetComponent<achieItem>();
        item.SetData(data);
        ai.achieItem = item;
        // 添加到列表
        ai.gameObject.transform.SetParent(contentTrans.transform);
        ai.gameObject.transform.localScale = Vector3.one;
        ai.gameObject.transform.localPosition = Vector3.zero;
        AchieItemList.Add(ai);
    }

    #endregion

    public void Quit(GameObject panel)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        panel.SetActive(false);
    }
}

/// <summary>
/// Pairs a row object with its item component so that RefreshView can destroy the row later.
/// </summary>
public class AchiInfo
{
    public GameObject gameObject
    {
        get;
        set;
    }

    public achieItem achieItem
    {
        get;
        set;
    }
}
