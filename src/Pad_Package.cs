/*
 * Shows a gift-package purchase panel, choosing one package ID from a 6×4 table: packageType picks
 * the row and packageIndex picks the column. packageType is changed by the arrow buttons or by
 * IsContainItemPackage, and packageIndex is copied from GameAttribute each time the pad is
 * enabled. Every ShowPad(true) calls UpdateItem, which loads that ShopData and fills price, title
 * and icon. It then counts the non-empty reward slots to choose one of four layouts, shows the
 * matching label and fills the layout's ItemTemplate slots. The buy button pays for the same ID;
 * on success it refreshes other pads, confirms, logs an event and closes. Awake must run first,
 * because it caches the slots and builds textList_list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Pad_Package : PadBase
{
    /// <summary>
    /// Column into packageIds, valid 0–3 because each row holds four IDs. OnEnable overwrites it,
    /// so this default only lasts until the first enable.
    /// </summary>
    public int packageIndex = 3;
    /// <summary>
    /// Row into packageIds, kept in 0–5 by ChangeLeft and ChangeRight. It also picks which label
    /// inside the active text list is shown.
    /// </summary>
    public int packageType;
    /// <summary>
    /// Layout roots for packages with 2, 3, 4 and 5 rewards, in that order. They share one parent,
    /// which UpdateItem re-activates on every refresh.
    /// </summary>
    public Transform package0;
    public Transform package1;
    public Transform package2;
    public Transform package3;
    public Button btn_Close;
    public Button btn_PriceNow;
    public Button btn_PriceOld;
    public Button btn_LeftArrow;
    public Button btn_RightArrow;
    public Text title;
    public Text title_;
    public Image packageImage;

    /// <summary>
    /// One label group per packageIndex value. Inside a group, the Text at position packageType is
    /// the one shown. Each list needs at least one entry, since element 0 is used to reach the
    /// group's parent.
    /// </summary>
    public List<Text> textList0 = new List<Text>();
    public List<Text> textList1 = new List<Text>();
    public List<Text> textList2 = new List<Text>();
    public List<Text> textList3 = new List<Text>();

    /// <summary>
    /// Filled in Awake in the order textList0..3, so a list's position equals the packageIndex it
    /// belongs to.
    /// </summary>
    List<List<Text>> textList_list = new List<List<Text>>();
    /// <summary>
    /// Reward slots for each layout, cached once in Awake from the matching package root.
    /// </summary>
    private ItemTemplate[] items0;
    private ItemTemplate[] items1;
    private ItemTemplate[] items2;
    private ItemTemplate[] items3;

    //从实际表格中获取对应的ID

    private int[][] packageIds = new int[][] {
        new int[]{210001,210002,210003,210004 },
        new int[]{210101,210102,210103,210104 },
        new int[]{210201,210202,210203,210204 },
        new int[]{210301,210302,210303,210304 },
        new int[]{210401,210402,210403,210404 },
        new int[]{210501,210502,210503,210504 }
    };

    protected override void  Awake()
    {
        base.Awake();
        // GetComponentsInChildren without includeInactive only collects slots under objects that
        // are active when Awake runs.
        items0 = package0.GetComponentsInChildren<ItemTemplate>();
        items1 = package1.GetComponentsInChildren<ItemTemplate>();
        items2 = package2.GetComponentsInChildren<ItemTemplate>();
        items3 = package3.GetComponentsInChildren<ItemTemplate>();

        textList_list.Add(textList0);
        textList_list.Add(textList1);
        textList_list.Add(textList2);
        textList_list.Add(textList3);
        btn_Close.onClick.AddListener(() =>
        {
            AudioManager.Instance.SoundPlay("sound_click");
            ShowPad(false);
        });
        // Only the current-price button buys; btn_PriceOld just displays the original price.
        btn_PriceNow.onClick.AddListener(OnBuy);
        btn_LeftArrow.onClick.AddListener(ChangeLeft);
        btn_RightArrow.onClick.AddListener(ChangeRight);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // packageType is not reset here, so the last row viewed or matched carries over to the
        // next opening.
        packageIndex = GameAttribute.gameAttribute.packageIndex;
    }

    public override void ShowPad(bool isShow = true)
    {
        base.ShowPad(isShow);
        // Hiding skips UpdateItem, leaving the previous contents in place until the next show.
        if (isShow)
        {
            UpdateItem();
        }
    }

    void UpdateItem()
    {
        // For example, packageType 1 and packageIndex 2 load the ShopData for packageIds[1][2].
        ShopData shopData = DataBase.Instance.GetShopDataByIndex(packageIds[packageType][packageIndex]);
        btn_PriceNow.transform.GetComponentInChildren<Text>().text = "" + shopData.Actual_numb + "元";
        btn_PriceOld.transform.GetComponentInChildren<Text>().text = "原价" + shopData.Need_numb + "元";
        title.text = shopData.commodity_Name;
        title_.text = "礼包";
        SetImageSprite(packageImage, shopData.commodity_Icon);
        packageImage.SetNativeSize();

        // The five arrays are parallel: entry i in each one describes reward slot i of the shop
        // row.
        int[] itemIds = new int[] { shopData.Prop_ID01, shopData.Prop_ID02, shopData.Prop_ID03, shopData.Prop_ID04, shopData.Prop_ID05 };
        int[] itemCounts = new int[] { shopData.Prop_numb01, shopData.Prop_numb02, shopData.Prop_numb03, shopData.Prop_numb04, shopData.Prop_numb05 };
        int[] itemTypes = new int[] { shopData.Prop_type01, shopData.Prop_type02, shopData.Prop_type03, shopData.Prop_type04, shopData.Prop_type05 };
        string[] itemIconNames = new string[] { shopData.get_typeIcon1, shopData.get_typeIcon2, shopData.get_typeIcon3, shopData.get_typeIcon4, shopData.get_typeIcon5 };
        string[] itemNames = new string[] { shopData.get_typeIcon1, shopData.get_typeIcon2, shopData.get_typeIcon3, shopData.get_typeIcon4, shopData.get_typeIcon5 };

        // Every entry is overwritten with a name resolved from its type and ID, so the values
        // copied into itemNames above are never displayed.
        for(int i =0;i<itemTypes.Length;i++)
        {
            itemNames[i] = GetItemNameByTypeAndID(itemTypes[i], itemIds[i]);
        }

        ItemTemplate[] items;
        int itemNumb = 0;

        // A slot counts as used when its amount is above zero. For example, counts {10,5,1,0,0}
        // give itemNumb 3, which selects package1.
        for (int i = 0; i < itemCounts.Length; i++)
        {
            if (itemCounts[i] > 0)
                itemNumb++;
        }

        // Re-activated on each refresh because the type-5 special case below may have hidden it on
        // a previous call.
        package0.parent.gameObject.SetActive(true);

        if (itemNumb == 2)
        {
            package0.gameObject.SetActive(true);
            package1.gameObject.SetActive(false);
            package2.gameObject.SetActive(false);
            package3.gameObject.SetActive(false);

            items = items0;
        }
        else if (itemNumb == 3)
        {
            package0.gameObject.SetActive(false);
            package1.gameObject.SetActive(true);
            package2.gameObject.SetActive(false);
            package3.gameObject.SetActive(false);
            items = items1;
        }
        else if (itemNumb == 4)
        {
            package0.gameObject.SetActive(false);
            package1.gameObject.SetActive(false);
            package2.gameObject.SetActive(true);
            package3.gameObject.SetActive(false);
            items = items2;
        }
        else if (itemNumb == 5)
        {
            package0.gameObject.SetActive(false);
            package1.gameObject.SetActive(false);
            package2.gameObject.SetActive(false);
            package3.gameObject.SetActive(true);
            items = items3;
        }
        else
        {
            // With 0, 1 or more than 5 used slots, no layout is chosen and no layout object is
            // toggled, and SetItems returns at once.
            items = null;
            Debug.Log("XXXXXXXXXXXXXXXXXXXXXXXX  itemNumb = " + itemNumb);
        }

        //toggleButton
        for (int listIndex = 0; listIndex < textList_list.Count; listIndex++)
        {

            // Only the group for the current packageIndex is shown, and within it only the label
            // at position packageType. All other groups are hidden.
            if (listIndex == packageIndex)
            {
                textList_list[listIndex][0].transform.parent.gameObject.SetActive(true);
                // When packageIndex is 2 and packageType is 5, the whole reward area stays hidden.
                if(listIndex ==2 &&packageType ==5)
                {
                    package0.parent.gameObject.SetActive(false);
                }
                for (int textIndex = 0; textIndex < textList_list[listIndex].Count; textIndex++)
                {

                    if (textIndex == packageType)
                    {
                        textList_list[listIndex][textIndex].gameObject.SetActive(true);
                    }
                    else
                    {
                        textList_list[listIndex][textIndex].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                textList_list[listIndex][0].transform.parent.gameObject.SetActive(false);
            }
        }
        // Slot i receives reward i. A layout for n items takes its data from the first n array
        // entries, in order.
        SetItems(items,
               itemIconNames, itemTypes, itemCounts, itemNames);

    }

    string GetItemNameByTypeAndID(int type,int id)
    {
        // Currency-like types map to fixed display names. Fashion and item types are looked up in
        // DataBase, and an unknown type or a missing record yields an empty string.
        string name = string.Empty;
        if (type == (int)ItemType.none)
        {
            name = "";

        }
        else if (type == (int)ItemType.coin)
        {//金币
            name = "金币";
        }
        else if (type == (int)ItemType.diamond)
        {//钻石
            name = "钻石";

        }
        else if (type == (int)ItemType.physical_strength)
        {//体力
            name = "体力";

        }
        else if (type == (int)ItemType.food)
        {//烤肠
            name = "烤肠";

        }
        else if (type == (int)ItemType.Fashion)
        {//衣服
            FashionData fashionData = DataBase.Instance.GetFashionDataByDressIndex(id);
            if (fashionData != null)
                name = fashionData.name;
        }
        else if (type == (int)ItemType.Chip || type == (int)ItemType.zhanqiandaoju)
        {//道具
            ItemData itemData = DataBase.Instance.GetItemDataByItemID(id);
            if(itemData!= null)
                name = itemData.itemName;
        }
        else
        {
            name = string.Empty;
        }
        return name;
    }

    void ChangeLeft()
    {
        // At the first row the click is ignored, with no sound and no refresh.
        if(packageType == 0)
        {
            return;
        }
        AudioManager.Instance.SoundPlay("sound_click");
        packageType--;
        UpdateItem();
    }

    void ChangeRight()
    {
        // 5 is the last row of packageIds, so the type cannot move past the table.
        if (packageType == 5)
        {
            return;
        }
        AudioManager.Instance.SoundPlay("sound_click");
        packageType++;
        UpdateItem();
    }

    /// <summary>
    /// 增加礼包弹出时的判断
    /// </summary>
    /// <param name="id">道具ID</param>
    /// <param name="type">是 1金币 2钻石 3体力 4烤肠 其中的哪一个</param>
    /// <returns></returns>
    public bool IsContainItemPackage(int id,int type = -1)
    {
        // If the current column is the one GameAttribute marks as not to pop up, nothing matches.
        // Otherwise the rows are scanned in order at that column, and the first match stores its
        // row in packageType for the next ShowPad.
        if (packageIndex == GameAttribute.gameAttribute.noPopPackageIndex)
            return false;
        for (int i = 0; i < packageIds.Length; i++)
        {
            ShopData shopData = DataBase.Instance.GetShopDataByIndex(packageIds[i][packageIndex]);

            // An id of -1 means match by reward type. If type is also -1, the call returns false
            // on the first row. Any other id is matched against the reward IDs only, and type is
            // ignored.
            if (id == -1)
            {
                if (type == -1)
                    return false;
                int[] itemTypes = new int[] { shopData.Prop_type01, shopData.Prop_type02, shopData.Prop_type03, shopData.Prop_type04, shopData.Prop_type05, };

                for (int j = 0; j < itemTypes.Length; j++)
                {
                    if(itemTypes[j] == type)
                    {
                        packageType = i;
                        return true;
                    }
                }
            }
            else
            {
                int[] itemIds = new int[] { shopData.Prop_ID01, shopData.Prop_ID02, shopData.Prop_ID03, shopData.Prop_ID04, shopData.Prop_ID05, };

                for (int j = 0; j < itemIds.Length; j++)
                {
                    if (itemIds[j] == id)
                    {
                        packageType = i;
                        return true;
                    }
                }
            }
        }
        return false;
    }


    void SetItems(ItemTemplate[] items, string[] iconName, int[] itemType, int[] itemCount,string[] itemNames)
    {
        // Each array must have at least items.Length entries. The five-entry arrays from
        // UpdateItem cover layouts of up to five slots.
        if (items == null)
            return;
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetItem(iconName[i], itemType[i], itemCount[i],itemNames[i]);
        }
    }

    void OnBuy()
    {
        AudioManager.Instance.SoundPlay("sound_click");
     // Pays for the ID selected when the button was pressed. Results other than success and
     // overflow have no handler.
     IpaManager.Instance.StartPay(packageIds[packageType][packageIndex], (result, type) =>
        {
            if (result == PayResult.kPaySuccess)
            {
                // Pads are looked up by name, and a missing pad converts to false in the checks
                // below, so its refresh is skipped.
                PadBase pad = UIManager.Instance.GetPad("Pad_Buy");
                PadBase pad2 = UIManager.Instance.GetPad("Pad_Nest");
                PadBase pad3 = UIManager.Instance.GetPad("Pad_Pet");
                PadBase pad1 = UIManager.Instance.GetPad("Pad_ConfirmDialog");
                if (pad)
                {
                    Pad_Buy pad_package = pad as Pad_Buy;
                    pad_package.ShowGold();
                }
                if (pad2)
                {
                    Pad_Nest pad_Nest = UIManager.Instance.GetPad("Pad_Nest") as Pad_Nest;
                    pad_Nest.ShowGold();
                    pad_Nest.RefreshModelHave();
                }
                if (pad3)
                {
                    Pad_Pet petPad = pad3 as Pad_Pet;
                    petPad.RefreshChip();
                }
                // An existing confirm dialog is reused and centred; otherwise one is created under
                // Pad_GamePlay's parent.
                if (pad1)
                {
                    Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                    dialog.transform.localPosition = new Vector3(0f, 0f, 0f);
                    string content = "购买成功！";
                    dialog.ShowConfirm(string.Empty, content, "确定", null);
                }
                else
                {
                    Pad_ConfirmDialog dialog = LoadTools.CreateUIPrefab("UIPrefabs/Pad_ConfirmDialog", Vector2.zero, Pad_GamePlay.Instance.transform.parent.gameObject).GetComponent<Pad_ConfirmDialog>();
                    dialog.transform.localPosition = new Vector3(0f, 0f, 0f);
                    string content = "购买成功！";
                    dialog.ShowConfirm(string.Empty, content, "确定", null);
                }
                // Read again with the current packageType and packageIndex, to name the purchase
                // in the analytics event.
                ShopData shopData = DataBase.Instance.GetShopDataByIndex(packageIds[packageType][packageIndex]);
                ShowPad(false);

                string message = "购买" + shopData.commodity_Name;
                TalkingDataManager.Instance.OnEvent(message);

                AudioManager.Instance.SoundPlay("sound_item_get");
            }
            else if (result == PayResult.kPayItemOverflow)
            {
                Pad_ConfirmDialog dialog = GameManager.Instance.uiManager.GetPad("Pad_ConfirmDialog") as Pad_ConfirmDialog;
                string content = "购买后，物品数量将超出上限，无法继续购买！";
                dialog.ShowConfirm(string.Empty, content, "确定", null);
            }
        });
        // Runs after StartPay returns, regardless of the payment result.
        Debug.Log("Buy ID = " + packageIds[packageType][packageIndex]);
    }

}
