/*
 * Shows the player's active buffs during play as a vertical column of icons. Awake keeps a single
 * instance in Instance. Start creates icons for the buffs already in BuffManager.player_buff, then
 * a coroutine applies the chosen war props and the pet battle-team buffs through BuffManager.
 * Every frame, Update counts down the timed icons, destroys the expired ones and restacks the
 * rest. The Has* methods refresh an existing icon matched by item id, attribute type or bullet
 * type, and create a new icon from BuffManager.player_buff when nothing matches. An m_overTime of
 * -1 marks an icon with no time limit.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuffIcon
{
    /// <summary>
    /// The instantiated Buff prefab; destroying it removes the whole icon from the screen.
    /// </summary>
    public GameObject father;
    public int item_id;
    public int item_type;
    public Image m_icon;
    public Text m_time;
    public Text m_per;
    /// <summary>
    /// Seconds left, counted down by InspectTimeOver; -1 means the buff never expires.
    /// </summary>
    public float m_overTime;
}

//游戏中玩家 BUFF
public class Pad_GameBuff : PadBase
{


    public List<BuffIcon> m_buff_icon = new List<BuffIcon>();

    /// <summary>
    /// The vertical gap between icons: icon i sits at y = -i × 135, so the third icon (i = 2) is at
    /// -270.
    /// </summary>
    private float heigh = 135;

    public static Pad_GameBuff Instance = null;

    protected override void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second copy destroys itself at once and returns before clearing its list, so Start
            // never runs on it.
            DestroyImmediate(gameObject);
            return;
        }

        m_buff_icon.Clear();
    }

    protected override void Start()
    {

        // Creates icons for buffs that already exist before this panel starts.
        foreach (KeyValuePair<int, BuffManager.Buff> pair in BuffManager.player_buff)
        {
            //预先创建一个BUFF图标
            CreateBuff(pair.Value);

        }

        StartCoroutine(WaitStartBuff());


    }

    protected override void Update()
    {
        //检测时间
        InspectTimeOver();
        //检测文本位置
        ChanceBuffPostion();
    }



    IEnumerator WaitStartBuff()
    {

        // Adds the buffs 0.1 seconds later, after Start has finished building icons from
        // player_buff.
        yield return new WaitForSeconds(0.1f);


        //提前开始装备

        for (int i = 0; i < GlobalData.WarPropID.Length; i++)
        {

            // A value of -1 marks an empty war-prop slot.
            if (GlobalData.WarPropID[i] != -1)
            {


                ItemData itemData = DataBase.Instance.GetItemDataByItemID(GlobalData.WarPropID[i]);
                BuffManager.AddBuff(itemData);

            }
        }





        foreach (PetTeamInfo ptf in PetManager.GetPetBattleTeam())
        {
            ItemData item = null;
            // An id of 0 marks an empty pet buff slot. Each slot is paired with its own growth
            // value.
            if (ptf.Buff01_ID != 0)
            {
                item = DataBase.Instance.GetItemDataByItemID(ptf.Buff01_ID);

                BuffManager.AddPetAttributeAddition(item, ptf.pet_Growup01);
            }
            if (ptf.Buff02_ID != 0)
            {

                item = DataBase.Instance.GetItemDataByItemID(ptf.Buff02_ID);
                BuffManager.AddPetAttributeAddition(item, ptf.pet_Growup02);

            }
        }



    }


    /// <summary>
    /// 创建一个BUFF图标
    /// </summary>
    public void CreateBuff(BuffManager.Buff buffInfo)
    {
      
        ItemData itemData = DataBase.Instance.GetItemDataByItemID(buffInfo.item_id);
            // An item whose icon name is "0" gets no icon and is never added to the list, so later
            // lookups will not find it either.
            if(itemData.iconName.Equals("0")){
                return;
            }


        GameObject father = LoadTools.CreatePrefab("UIPrefabs/Buff", Vector3.zero,this.gameObject);
        father.transform.localPosition = Vector3.zero;
        father.transform.localScale = Vector3.one;

        BuffIcon m_buffIcon = new BuffIcon();
        m_buffIcon.father = father;
        m_buffIcon.item_id = buffInfo.item_id;
        m_buffIcon.item_type = buffInfo.item_type;

        m_buffIcon.m_icon = father.transform.Find("Icon").GetComponent<Image>();
        SetImageSprite(m_buffIcon.m_icon, itemData.iconName);
        m_buffIcon.m_time = father.transform.Find("Time").GetComponent<Text>();
        m_buffIcon.m_per = father.transform.Find("Per").GetComponent<Text>();

        m_buffIcon.m_overTime = buffInfo.second;

        // A timed buff shows its seconds; an untimed one (-1) shows empty time text.
        if (buffInfo.second != -1)
        {
            // The "f0" format rounds to whole numbers, so 12.6 seconds shows as "13".
            m_buffIcon.m_time.text = m_buffIcon.m_overTime.ToString("f0");
        }
        else
        {
            m_buffIcon.m_time.text = string.Empty;
        }


        if ((buffInfo.item_type == (int)ItemBigType.attributeAdditionPercent) || (buffInfo.item_type == (int)ItemBigType.attributeAdditionValue))
        {

           // Scales the stored value by 0.01 and rounds with Convert.ToInt32, which rounds halves
           // to even: 1500 becomes "+15%", and 250 becomes 2, not 3. Timed items show their own
           // attributeAdditionPer instead.
           int percent = Convert.ToInt32 (BuffManager.GetAttributeValue(buffInfo.item_id) *0.01f);
			//修改为判断 能否叠加的方式决定 显示增加的属性百分比 大小。
			if(itemData.continueSeconds != -1){


                percent  = Convert.ToInt32 (itemData.attributeAdditionPer*0.01f);
				
			}
			

            m_buffIcon.m_per.text = "+" + percent + "%";
        }
        else
        {
            m_buffIcon.m_per.text = string.Empty;
        }

        m_buff_icon.Add(m_buffIcon);

        m_buffIcon = null;
    }


    /// <summary>
    /// 检查时间的函数
    /// </summary>
    public void InspectTimeOver()
    {
        // Untimed icons are skipped. When an icon expires, RemoveAt followed by i-- re-checks the
        // same index, so the icon that shifted into it is not skipped.
        for (int i = 0; i < m_buff_icon.Count; i++)
        {

            if (m_buff_icon[i].m_overTime == -1)
            {
                continue;
            }

            m_buff_icon[i].m_overTime -= Time.deltaTime;
            m_buff_icon[i].m_time.text = m_buff_icon[i].m_overTime.ToString("f0");

            if (m_buff_icon[i].m_overTime <= 0)
            {
                Destroy(m_buff_icon[i].father);
                m_buff_icon.RemoveAt(i);
                i--;
            }
        }

    }


    /// <summary>
    /// 改变BUFF位置
    /// </summary>
    public void ChanceBuffPostion()
    {
        // Runs every frame, so removing an icon closes its gap. Icons stay in the order they were
        // added.
        for (int i = 0; i < m_buff_icon.Count; i++)
        {
            m_buff_icon[i].father.transform.localPosition = new Vector3(0, -(i * heigh), 0);
            m_buff_icon[i].father.transform.localScale = Vector3.one;

        }

    }

    /// <summary>
    /// 当有相同BUFFitemid 时，刷新时间
    /// </summary>
    public void HasItemId(int item_id, int over_times)
    {


        bool hasValue = false;

        // Only the first icon with the same item id is refreshed: its sprite, its time, and its
        // label.
        for (int i = 0; i < m_buff_icon.Count; i++)
        {
            BuffIcon buffTmp = m_buff_icon[i];

            if (buffTmp.item_id == item_id)
            {
                ItemData item_data = DataBase.Instance.GetItemDataByItemID(item_id);
                SetImageSprite(buffTmp.m_icon, item_data.iconName);
                buffTmp.m_overTime = over_times;

                if (buffTmp.m_overTime != -1)
                {
                    buffTmp.m_time.text = buffTmp.m_overTime.ToString("f0");
                }
                else
                {
                    buffTmp.m_time.text = string.Empty;
                }

                if ((buffTmp.item_type == (int)ItemBigType.attributeAdditionPercent) || (buffTmp.item_type == (int)ItemBigType.attributeAdditionValue))
                {
                    // Unlike CreateBuff, this label is not rounded, so 1550 shows as "+15.5%".
                    buffTmp.m_per.text = "+" + BuffManager.GetAttributeValue(buffTmp.item_id) * 0.01f + "%";
                }
                else
                {
                    buffTmp.m_per.text = string.Empty;
                }
                hasValue = true;
                break;

            }
        }



        if (!hasValue)
        {
            CreateBuff(BuffManager.player_buff[item_id]);
        }
    }

    /// <summary>
    /// 当有相同BUFF 类型mtype 时，刷新内容
    /// </summary>
    public void HasBuffValue(int item_id, int item_type, int over_times)
    {

        ItemData itemData = DataBase.Instance.GetItemDataByItemID(item_id);
        bool hasValue = false;
        BuffIcon buffTmp = null;
        ItemData item_data = null;


        for (int i = 0; i < m_buff_icon.Count; i++)
        {
            buffTmp = m_buff_icon[i];

           item_data = DataBase.Instance.GetItemDataByItemID(buffTmp.item_id);


            // Matches an icon whose item has the same attribute type and the same continueSeconds.
            // A timed buff and a permanent buff of one attribute therefore keep separate icons.
            if (item_data.attributeAdditionType == item_type && item_data.continueSeconds == itemData.continueSeconds)
            {

                item_data = DataBase.Instance.GetItemDataByItemID(item_id);
                // The icon takes the sprite of the incoming item.
                SetImageSprite(buffTmp.m_icon,item_data.iconName);

                buffTmp.m_overTime = over_times;
                if (over_times != -1)
                {
                    buffTmp.m_time.text = buffTmp.m_overTime.ToString("f0");
                }
                else
                {
                    buffTmp.m_time.text = string.Empty;
                }
              

                if ((buffTmp.item_type == (int)ItemBigType.attributeAdditionPercent) || (buffTmp.item_type == (int)ItemBigType.attributeAdditionValue))
                {
                     
                   int percent = Convert.ToInt32 (BuffManager.GetAttributeValue(buffTmp.item_id)  *0.01f);
					//修改为判断 能否叠加的方式决定 显示增加的属性百分比 大小。
					if(itemData.continueSeconds != -1){

                       
                         percent= Convert.ToInt32 (itemData.attributeAdditionPer*0.01f);
						
					}
					

                    buffTmp.m_per.text = "+" + percent + "%";

                }
                else
                {
                    buffTmp.m_per.text = string.Empty;
                }

                hasValue = true;
                break;

            }
        }



        if (!hasValue)
        {
            CreateBuff(BuffManager.player_buff[item_id]);
        }

		
		itemData = null;
		buffTmp= null;
		item_data= null;

    }


    /// <summary>
    /// 当子弹类型(ItemBigType.bulltetType)BUFF 有相同值时改变
    /// </summary>
    public void HasItemBulletType(int item_id, int item_type, int over_times)
    {

        bool hasValue = false;

        // There is no break, so every icon with this item_type takes the new id, sprite and time.
        foreach (BuffIcon bufftmp in m_buff_icon)
        {
            //只有子弹类型 BUFF 不一样的情况
            if (bufftmp.item_type == item_type)
            {
                bufftmp.item_id = item_id;
                bufftmp.item_type = item_type;
                ItemData item_data = DataBase.Instance.GetItemDataByItemID(item_id);
                SetImageSprite(bufftmp.m_icon,item_data.iconName);

                bufftmp.m_overTime = over_times;
                bufftmp.m_time.text = bufftmp.m_overTime.ToString("f0");
                hasValue = true;
            }

        }


        if (!hasValue)
        {
            CreateBuff(BuffManager.player_buff[item_id]);
        }
    }



    /// <summary>
    /// 刷新整个图标
    /// 在重新连接云加速的时候 上传的用户游戏数据会有图标数据，需要刷新相应的图标上的数据
    /// </summary>
    public void RefeshBuff()
    {

        // Puts each icon's buff back into BuffManager using the time it has left, cast to int:
        // 12.9 becomes 12, and -1 stays -1. Item types 2, 4 and 5 are not re-applied.
        for (int i = 0; i < m_buff_icon.Count; i++)
        {

           ItemData itemData = DataBase.Instance.GetItemDataByItemID(m_buff_icon[i].item_id);
            switch (itemData.itemType)
            {
                //子弹变化
                case 1:
                    BuffManager.AddBulletBuff(itemData, (int)m_buff_icon[i].m_overTime);
                    break;

                case 2:
                    break;

                //无敌
                case 3:
                    BuffManager.AddInvincibleBuff(itemData, (int)m_buff_icon[i].m_overTime);
                    break;

                case 4:
                    break;


                //双倍 金币
                case 5:
                    break;

                //加血
                case 6:
                    BuffManager.AddAttributeAddition(itemData, (int)m_buff_icon[i].m_overTime);
                    break;

                //攻击
                case 7:
                    BuffManager.AddAttributeAddition(itemData, (int)m_buff_icon[i].m_overTime);
                    break;

                case 8:
                    BuffManager.AddSpeedBuff(itemData, (int)m_buff_icon[i].m_overTime);
                    break;

            }
        }
    }


    /// <summary>
    /// 清除不连贯的 buff图标
    /// </summary>
    public void RemoveNotContinueBuffIcon()
    {

        // Destroys every timed icon and keeps only the untimed (-1) ones. The i-- after RemoveAt
        // re-checks the index that the next icon shifted into.
        for (int i = 0; i < m_buff_icon.Count; i++)
        {
            if (m_buff_icon[i].m_overTime != -1)
            {
                Destroy(m_buff_icon[i].father);
                m_buff_icon.RemoveAt(i);
                i--;
            }
        }

    }

}
