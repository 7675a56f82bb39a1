/*
 * One shop entry as returned by DataBase.GetShopDataByIndex: prices, up to four prop type and
 * amount pairs with their icon names, a purchase limit and an IAP id. Packageshop shows the four
 * pairs and pays by commodity_IndexID.
 */
using UnityEngine;

public class ShopData {

    public int commodity_IndexID;               //商品索引 
    public int commodity_Kind;                  //商品类型（商店（0）或者道具商店）
    public string commodity_Name;               //商品名
    public int Need_numb;                       //物品原价
    public int Actual_numb;                     //物品折扣价
    public int Prop_type01;                     //物品道具1类型
    public int Prop_numb01;                     //物品道具1数量
    public int Prop_type02;                     //物品道具2类型
    public int Prop_numb02;                     //物品道具2数量
    public int Prop_type03;                     //物品道具3类型
    public int Prop_numb03;                     //物品道具3数量
    public int Prop_type04;                     //物品道具4类型
    public int Prop_numb04;                     //物品道具4数量
    /// <summary>
    /// A value of 1 makes Packageshop save a bought flag and remove the pack after one successful
    /// payment; other values leave it on sale.
    /// </summary>
    public int Buy_limit;                       //购买限制（0不限购，1限购1次）
    public string IAP_IndexID;                  //IAP索引
    public string get_typeIcon1;                          //类型物品1图标
    public string get_typeIcon2;                          //类型物品2图标
    public string get_typeIcon3;                          //类型物品3图标
    public string get_typeIcon4;                          //类型物品4图标

}
