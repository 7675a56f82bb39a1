/*
 * Fills one achievement row from its achievement record and the shop entry it rewards. It then
 * picks one of three states to show: claimed, ready to claim, or in progress with a percentage.
 * The claim button hands off to the achievement panel's singleton, which runs the reward payment
 * and rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成就item
/// </summary>
public class achieItem : MonoBehaviour
{
    /// <summary> 奖励图标 </summary>
    public Image RewardIcon;

    /// <summary> 奖励数量 </summary>
    public Text RewardNumb;

    /// <summary> 任务进度 </summary>
    public Text Taskspeed;

    /// <summary> 任务描述 </summary>
    public Text TaskDesc;

    /// <summary> 领取按钮 </summary>
    public GameObject btnReceive;

    /// <summary> 完成按钮 </summary>
    public GameObject btnComplete;

    /// <summary> 成就数据 </summary>
    public AchievementData achiData;

    /// <summary>
    /// Shop entry looked up by the achievement's commodity index; it supplies the reward icon and
    /// amount.
    /// </summary>
    private ShopData shopData;

    /// <summary>
    /// 设置item数据
    /// </summary>
    /// <param name="_data"></param>
    public void SetData(AchievementData _data)
    {
        achiData = _data;
        shopData = DataBase.Instance.GetShopDataByIndex(achiData.AchiCommodity_IndexID);
        PadBase.SetImageSprite(RewardIcon, shopData.commodity_Icon);
        RewardNumb.text = shopData.Prop_numb01.ToString();
        // Rewards of 1000 or more shrink the amount text to 0.3 scale; smaller amounts keep the
        // prefab's scale.
        if(shopData.Prop_numb01 >= 1000)
        {
            RewardNumb.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }
        // The requirement fills the {0} placeholder, and literal backslash-n sequences from the
        // data become real line breaks.
        TaskDesc.text = string.Format(achiData.Achi_Description,achiData.Achi_Requirement).Replace("\\n", "\n");
        // A saved true flag under "AchiComplete" plus the index marks the reward as claimed; the
        // requirement is only checked when that flag is not set.
        if (!SaveData.GetBool("AchiComplete" + achiData.Achi_IndexID))
        {
            if (AchievementManager.RequirementMatch(achiData))
            {
                Taskspeed.gameObject.SetActive(false);
                btnReceive.SetActive(true);
                btnComplete.SetActive(false);
            }
            else
            {
                Taskspeed.gameObject.SetActive(true);
                btnReceive.SetActive(false);
                btnComplete.SetActive(false);
                Taskspeed.text = "进度 " + AchievementManager.GetAchiProgress(achiData) + "%";
            }
        }
        else
        {
            Taskspeed.gameObject.SetActive(false);
            btnReceive.SetActive(false);
            btnComplete.SetActive(true);
        }
    }

    #region 按钮点击

    /// <summary>
    /// 完成成就
    /// </summary>
    public void btnCompleteOnClick()
    {
        AudioManager.Instance.SoundPlay("sound_item_get");
        // Relies on Pad_achievement having run Awake, because its Instance is only set there.
        Pad_achievement.Instance.btnCompleteOnClick(this);
    }

    public void btnTestSetAchiProgress()
    {
    }

    #endregion
}
