/*
 * Sends game analytics to TalkingData through one scene-wide component whose static Instance is
 * set in Awake, so callers need Awake to have run first. Init starts the SDK with the channel id.
 * It registers an anonymous account keyed by the device id, with a level taken from the strongest
 * characters, and reports tutorial step 0 while a saved flag is unset. Currency changes go through
 * OnEvent, which builds a dictionary holding a source label, a currency type and an amount. The
 * source label is either given directly or mapped from an integer by getWay. OnEvent then picks a
 * produce or consume event by the sign of the amount, and diamond changes are also passed to the
 * virtual-currency and item APIs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TalkingDataManager : MonoBehaviour {

	/// <summary>
	/// Each Awake overwrites this with the waking instance; it stays null until one has woken.
	/// </summary>
	public static TalkingDataManager Instance{ get; set;}

	#region MonoBehaviour
	void Awake()
	{
        Instance = this;
	}
    #endregion

    #region public method
    public void Init()
    {
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", SDKManager.Instance.GetChannelId());

        List<int> characterLevelList = new List<int>();
        foreach(CharacterInfos item in GameManager.Instance.gameAttribute.allCharacters){
            characterLevelList.Add(item.level);
        }
        // The ascending sort puts the three highest levels last, and the account level is their
        // integer mean: levels 1, 4, 7, 9 give (9+7+4)/3 = 6. With fewer than three characters the
        // indexing throws ArgumentOutOfRangeException.
        characterLevelList.Sort();
        int level = (characterLevelList[characterLevelList.Count - 1]
                     + characterLevelList[characterLevelList.Count - 2]
                     + characterLevelList[characterLevelList.Count - 3]) / 3;
        TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        account.SetAccountType(AccountType.ANONYMOUS);
        account.SetLevel(level);
        // Step 0 is reported only while the flag is unset, and setting it makes later Init calls
        // skip it.
        if (!SaveData.GetBool("FirstEnterGame"))
        {
            TeachOnCompleted(0);
            SaveData.SetBool("FirstEnterGame", true);
        }
    }

    public void OnEnd()
    {
        TalkingDataGA.OnEnd();
    }

    /// <summary>
    /// A step is reported as a mission begun and completed at once, named by a fixed prefix plus
    /// the step number.
    /// </summary>
    public void TeachOnCompleted(int missionId)
    {
        TDGAMission.OnBegin("新手引导步骤:"+missionId.ToString());
        TDGAMission.OnCompleted("新手引导步骤:"+missionId.ToString());
    }

    public void AchiOnCompleted(int index)
    {
        AchievementData achi = DataBase.Instance.GetAchievementDataByID(index);
        // The mission name is the achievement description with the requirement put into its {0}
        // placeholder and literal backslash-n sequences removed.
        string missionId = String.Format(achi.Achi_Description, achi.Achi_Requirement).Replace("\\n", string.Empty);
        TDGAMission.OnBegin("成就:" + missionId);
        TDGAMission.OnCompleted("成就:" + missionId);
    }

    public void startPay(ShopData data)
    {
        // testPay reads the order id again later, and its success report carries only that id, so
        // both reads must yield the same order.
        string orderId = IpaManager.Instance.GetOrderId();

        TDGAVirtualCurrency.OnChargeRequest(orderId, data.commodity_IndexID.ToString(), data.Actual_numb, data.commodity_type.ToString(), data.Prop_numb01, "PT");
    }

    public void paySuccess(ShopData data)
    {
        // The ShopData is not used here; the coroutine sends the success report one second later.
        StartCoroutine(testPay());
    }

    IEnumerator testPay()
    {
        yield return new WaitForSeconds(1f);
        string orderId = IpaManager.Instance.GetOrderId();

        TDGAVirtualCurrency.OnChargeSuccess(orderId);
    }

   
    public void DiamondOnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
    }

    public void DiamondOnUse(string item, int itemNumber)
    {
        TDGAItem.OnUse(item, itemNumber);
    }

    public void DiamodOnReward(int count, string way)
    {
        TDGAVirtualCurrency.OnReward(count, way);
    }

	public void OnEvent(string str){
		TalkingDataGA.OnEvent (str, null);
	}

    /// <summary>
    /// Builds the parameters as source label, currency type and signed amount; a count of zero is
    /// treated as a gain.
    /// </summary>
    public void OnEvent(ItemType type, int count, int way,string strWay = null)
    {
        var data = new Dictionary<string, object>();
        if (strWay != null)
        {
            data.Add("途径",strWay);
        }
        else
        {
            // An unmapped way number gives an empty label.
            data.Add("途径", getWay(way));
        }
        // Item types other than coin and diamond send no event, although the label has already
        // been added.
        switch (type)
        {
            case ItemType.coin:
                data.Add("货币类型", "coin");
                if (count >= 0)
                {
                    data.Add("货币数量", count);
                    TalkingDataGA.OnEvent("金币产出", data);
                }
                else
                {
                    data.Add("货币数量", count);
                    TalkingDataGA.OnEvent("金币消耗", data);
                }
                break;
            case ItemType.diamond:
                data.Add("货币类型", "diamond");
                if (count >= 0)
                {
                    data.Add("货币数量", count);
                    TalkingDataGA.OnEvent("钻石产出", data);
                    // Diamond gains reach the reward API only when the caller passed an explicit
                    // label.
                    if (strWay != null)
                    {
                        DiamodOnReward(count, (string)data["途径"]);
                    }
                }
                else
                {
                    data.Add("货币数量", count);
                    TalkingDataGA.OnEvent("钻石消耗", data);
                    // Diamond spending is also logged as one item bought with the spent amount as
                    // its price, then one item used, both named by the label.
                    DiamondOnPurchase((string)data["途径"], 1, -count);
                    DiamondOnUse((string)data["途径"], 1);
                }
                break;
        }
    }

    /// <summary>
    /// Maps source numbers 0 to 11 to fixed labels; any other value returns string.Empty.
    /// </summary>
    public string getWay(int way)
    {

        string strValue = string.Empty;

        switch (way)
        {
            case 0:
                strValue = "战前道具";
                break;
            case 1:
                strValue = "成就商品";
                break;
            case 2:
                strValue = "人民币买礼包商品";
                break;
            case 3:
                strValue = "人民币买钻石";
                break;
            case 4:
                strValue = "金币买普通宠物碎片";
                break;
            case 5:
                strValue = "钻石买金币";
                break;
            case 6:
                strValue = "钻石买喂食道具";
                break;
            case 7:
                strValue = "钻石买BOSS宠物碎片";
                break;
            case 8:
                strValue = "钻石买体力";
                break;
            case 9:
                strValue = "钻石买主角装扮";
                break;
            case 10:
                strValue = "人民币买主角装扮";
                break;
            case 11:
                strValue = "装扮重复返还物品";
                break;
            default:
                break;
        }

        return strValue;
    }

    #endregion
}
