/*
 * Runs a tabbed shop panel. Awake loads shop rows by item type: 4 for coins, 5 through 8 merged
 * for diamonds, 3 for RMB and 2 for packages. It then creates one Shoptype view per coin, diamond
 * and RMB row, pairing each view with its row by list index. Each OnEnable selects tab 0 and calls
 * InitAll, which binds views to commodity ids, sizes the scroll content and rebuilds the package
 * views from scratch. Tab buttons store their index through EventTriggerListener so that
 * ChooseOnce can show the matching m_ShopList entry. Quit runs CallBack, which OnDisable clears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class Pad_Shop : PadBase
{
    public GameObject[] m_buttonObj;            // 商城按钮
    public Button PackageR;
    public RectTransform[] m_ShopList;          // 商城列表
    public Button PackageL;
    public GameObject targetObj;                // 金币实例化地点
    public GameObject DimaObj;                  // 钻石实例化地点
    public GameObject RMBObj;                   // 人民币实例化地点
    public GameObject PackageType;              // 礼包实例化地点

    public List<Shoptype> items = new List<Shoptype>();
    public List<Shoptype> Dimaons = new List<Shoptype>();
    public List<Shoptype> RMB = new List<Shoptype>();
    public List<Packageshop> Packages = new List<Packageshop>();

    private ShopData[] coinShopDatas;
    private ShopData[] diamondShopDatas;

    private ShopData[] RMBShopDatas;
    private ShopData[] PackageShopDatas;
    /// <summary>
    /// Static handle to the most recently awakened instance, assigned in Awake.
    /// </summary>
    public static Pad_Shop Instance = null;
    private ShopData shopData;
    private int ShopType;
    public void Init(int commodity_IndexID)
    {
        for (int i = 0; i < 3; i++)
        {
            shopData = DataBase.Instance.GetShopDataByIndex(1);
            ShopType = shopData.consume_type;
        }
    }

    // 礼包购买次数
    private int packageBuylimit;
    /// <summary>
    /// Invoked by Quit; cleared in OnDisable, so it must be assigned while the panel is open.
    /// </summary>
    public System.Action CallBack;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
        //====加载数据库中所有金币购买数据
        coinShopDatas = DataBase.Instance.GetShopDataByItemType(4);
        // Accumulates the sizes of the four diamond arrays so they can be merged into one; for
        // example lengths 2, 3, 0 and 1 give 6.
        int length = 0;
        //====加载数据库中所有钻石购买数据
        ShopData[] diamondShopDatas1 = DataBase.Instance.GetShopDataByItemType(5);
        length = diamondShopDatas1.Length;
       // 钻石
        ShopData[] diamondShopDatas2 = DataBase.Instance.GetShopDataByItemType(6);
        length += diamondShopDatas2.Length;

        ShopData[] diamondShopDatas3 = DataBase.Instance.GetShopDataByItemType(7);
        length += diamondShopDatas3.Length;

        ShopData[] diamondShopDatas4 = DataBase.Instance.GetShopDataByItemType(8);
        length += diamondShopDatas4.Length;

        diamondShopDatas = new ShopData[length];
        // Copies in type order 5, 6, 7, 8, each block starting at the sum of the earlier lengths;
        // with lengths 2, 3, 0 and 1 the offsets are 0, 2, 5 and 5.
        for (int i = 0; i < diamondShopDatas1.Length; i++)
        {
            diamondShopDatas[i] = diamondShopDatas1[i];
        }

        for (int i = 0; i <diamondShopDatas2.Length; i++)
        {
            diamondShopDatas[diamondShopDatas1.Length + i] = diamondShopDatas2[i];
        }
        for (int i = 0; i <diamondShopDatas3.Length; i++)
        {
            diamondShopDatas[diamondShopDatas1.Length + diamondShopDatas2.Length+i] = diamondShopDatas3[i];
        }
        for (int i = 0; i < diamondShopDatas4.Length; i++)
        {
            diamondShopDatas[diamondShopDatas1.Length + diamondShopDatas2.Length+diamondShopDatas3.Length+ i] = diamondShopDatas4[i];
        }
        //====加载数据库中所有人民币购买数据
        RMBShopDatas = DataBase.Instance.GetShopDataByItemType(3);
        //====加载数据库中所有人民币购买数据
        PackageShopDatas = DataBase.Instance.GetShopDataByItemType(2);

        // 注册物体点击回调方法
        for (int i = 0; i < m_buttonObj.Length; ++i)
        {
            // Registers index i as the button's key, which OnUIClick reads back with GetKey;
            // m_buttonObj and m_ShopList must therefore be in the same order, because ChooseOnce
            // uses that index for both.
            EventTriggerListener.Get(m_buttonObj[i]).OnClick(OnUIClick, i);
        }

        // 金币实例化
        for (int i = 0; i < coinShopDatas.Length; i++)
        {
            // Views are created only here, once; InitAll indexes coinShopDatas with the same i, so
            // the two lists stay the same length.
            GameObject item = LoadTools.CreateUIPrefab("UIPrefabs/Shop_type", Vector2.zero, targetObj);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            items.Add(item.GetComponent<Shoptype>());
        }
        // 钻石实例化
        for (int i = 0; i < diamondShopDatas.Length; i++)
        {
            GameObject item = LoadTools.CreateUIPrefab("UIPrefabs/Shop_type", Vector2.zero, DimaObj);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            Dimaons.Add(item.GetComponent<Shoptype>());
        }
        // 人民币实例化
        for (int i = 0; i < RMBShopDatas.Length; i++)
        {
            GameObject item = LoadTools.CreateUIPrefab("UIPrefabs/Shop_type", Vector2.zero, RMBObj);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            RMB.Add(item.GetComponent<Shoptype>());
        }
        // 礼包
        for (int i = 0; i < PackageShopDatas.Length; i++)
        {
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
       
        
        // Clearing here keeps a callback set for one opening from firing on a later one.
        CallBack = null;
    }
    protected override void Start()
    {
        
    }


    #region =========更新商城金币、钻石和人民币列表=========
    public void Malllist(int cuont)
    {
    }
    #endregion

    #region =========初始化商城金币、钻石和人民币列表=========
    public void InitAll()
    {
        //====金币购买列表
        for (int i = 0; i < items.Count; ++i)
        {
            // 加背景
            if (items.Count >= 3)
            {
                // Content height grows by 180 for each item beyond three and is shifted down by
                // half of that; for example five items give height 360 and y of -180, using
                // integer arithmetic.
                m_ShopList[0].sizeDelta = new Vector2(0, (items.Count - 3) * 180);
                m_ShopList[0].localPosition = new Vector3(0, (items.Count - 3) * (-180) / 2, 0);
                items[i].Init(coinShopDatas[i].commodity_IndexID);
            }
            else
            {
                m_ShopList[0].transform.localPosition = Vector3.zero;
            }
            // Binding happens whether or not the list was resized.
            items[i].Init(coinShopDatas[i].commodity_IndexID);

        }
        //====钻石购买列表
        for (int i = 0; i < Dimaons.Count; i++)
        {
            // 加背景
            if (Dimaons.Count >= 3)
            {
                m_ShopList[1].sizeDelta = new Vector2(0, (Dimaons.Count - 3) * 180);
                m_ShopList[1].localPosition = new Vector3(0, (Dimaons.Count - 3) * (-180) / 2, 0);
                Dimaons[i].Init(diamondShopDatas[i].commodity_IndexID);
            }
            else
            {
                m_ShopList[1].transform.localPosition = Vector3.zero;
            }
            Dimaons[i].Init(diamondShopDatas[i].commodity_IndexID);
        }
        //====人民币购买列表
        for (int i = 0; i < RMB.Count; i++)
        {
            // The RMB list uses a strict greater-than test and a step of 200, so exactly three
            // rows leave its size untouched; four rows give height 200 and y of -100.
            if (RMB.Count > 3)
            {
                m_ShopList[2].sizeDelta = new Vector2(0, (RMB.Count - 3) * 200);
                m_ShopList[2].localPosition = new Vector3(0, (RMB.Count - 3) * (-200) / 2, 0);
            }
            else
            {
                m_ShopList[2].transform.localPosition = Vector3.zero;
            }
            RMB[i].Init(RMBShopDatas[i].commodity_IndexID);
        }
        //====礼包购买列表
        for (int i = 0; i < Packages.Count; i++)
        {
            // Destroy is deferred to the end of the frame, but the list is cleared immediately, so
            // the new views below do not mix with the old ones.
            Destroy(Packages[i].gameObject);
        }
        Packages.Clear();
        
        for (int i = 0; i < PackageShopDatas.Length; i++)
        {
            string str = "Package";
            // Builds a key such as "Package2001" for id 2001; a package whose saved value is 1
            // gets no view.
            if (SaveData.GetInt(str + PackageShopDatas[i].commodity_IndexID) != 1)
            {
                GameObject item = LoadTools.CreateUIPrefab("UIPrefabs/PackageShop", Vector2.zero, PackageType);
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;

                Packageshop shop = item.GetComponent<Packageshop>();
                shop.Init(PackageShopDatas[i].commodity_IndexID);
                Packages.Add(shop);
            }
        }
        // Runs after the rebuild because the size depends on Packages.Count.
        RefreshPackageListMaskArea();
    }
    #endregion

    protected override void OnEnable()
    {
        ChooseOnce(0);
        InitAll();
    }

    /// <summary>
    /// 商城UI界面注册回调方法
    /// </summary>
    private void OnUIClick(GameObject obj)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        int index = EventTriggerListener.GetKey(obj);
        ChooseOnce(index);
        // The feedback effect is optional; tabs without that child or without EffectDisable just
        // switch lists.
        if (obj.transform.Find("tx_anniufankui_shangcheng"))
        {
            Transform spr = obj.transform.Find("tx_anniufankui_shangcheng");
            EffectDisable anniu = spr.GetComponent<EffectDisable>();
            if (anniu)
            {
                anniu.PlayEffect(1.5f);
            }
        }
    }


    /// <summary>
    /// 点击按钮时，当前的按钮禁止点击
    /// </summary>
    /// <param name="index"></param>
    public void ChooseOnce(int index)
    {
        // Requires m_ShopList to have at least as many entries as m_buttonObj. The selected tab's
        // Image stops taking raycasts, so clicking the active tab again does nothing.
        for (int i = 0; i < m_buttonObj.Length; i++)
        {
            if (index == i)
            {
                m_buttonObj[i].transform.Find("Buy_Image").gameObject.SetActive(true);
                m_buttonObj[i].transform.GetComponent<Image>().raycastTarget = false;
                m_ShopList[i].transform.gameObject.SetActive(true);
            }
            else
            {
                m_buttonObj[i].transform.Find("Buy_Image").gameObject.SetActive(false);
                m_buttonObj[i].transform.GetComponent<Image>().raycastTarget = true;
                m_ShopList[i].transform.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 礼包加载点击六下右移
    /// </summary>
    public void PackageRR() 
    {
        // Sets an absolute x of -375 rather than moving by a step, so repeated clicks leave the
        // list in the same place; PackageLL sets +375 the same way.
        PackageType.GetComponent<RectTransform>().localPosition = new Vector3(-375, 0, 0);
        AudioManager.Instance.SoundPlay("sound_click");
    }

    /// <summary>
    /// 礼包加载点击六下左移
    /// </summary>
    public void PackageLL() 
    {
        PackageType.GetComponent<RectTransform>().localPosition =new Vector3(375,0,0);
        AudioManager.Instance.SoundPlay("sound_click");
    }

    #region ========刷新礼包列表滑动区域========
    public void RefreshPackageListMaskArea()
    {
        RectTransform rect = PackageType.GetComponent<RectTransform>();
        if (Packages.Count > 1)
        {
            // Width and x offset are both (count - 1) * 750; for example three packages give a
            // width of 1500 and x of 1500.
            rect.sizeDelta = new Vector2((Packages.Count - 1) * 750, 0);
            rect.transform.localPosition = new Vector3((Packages.Count - 1) * 750, 0, 0);
        }
        else
        {
            rect.sizeDelta = new Vector2(0, 0);
            rect.transform.localPosition = Vector3.zero;    
        }
    }
    #endregion


    /// <summary>
    /// 商城退出按钮
    /// </summary>
    public void Quit(GameObject panel)
    {
        // Runs CallBack before hiding the panel. If the panel passed in is this shop, deactivating
        // it triggers OnDisable, which then clears the callback.
        if (CallBack != null)
        {
            CallBack();
        }
        AudioManager.Instance.SoundPlay("sound_click");
        panel.SetActive(false);  
         // Shows the nest's DressModel again only when a Pad_Nest instance exists.
         if (Pad_Nest.Instance)
         {
             Pad_Nest.Instance.DressModel.SetActive(true);
         }
    }
}
