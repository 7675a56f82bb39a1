/*
 * One shop entry as returned by DataBase.GetShopDataByIndex: prices, up to four prop type and
 * amount pairs with their icon names, a purchase limit and an IAP id. Packageshop shows the four
 * pairs and pays by commodity_IndexID.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopData {

    /// <summary>
    /// 商品索引ID
    /// </summary>
    [ColumnMapping("商品索引ID")]   
    public int commodity_IndexID;               //商品索引 
    public int commodity_Kind;                  //商品类型（商店（0）或者道具商店）
    
    /// <summary>
    /// 商品名称
    /// </summary>
    [ColumnMapping("商品名称ID")]   
    public string commodity_Name;               //商品名

    /// <summary>
    /// 商品描述
    /// </summary>
    [ColumnMapping("商品描述ID")]   
    public string commodity_Des;



    /// <summary>
    /// 商品ICON
    /// </summary>
    [ColumnMapping("商品ICON")]   
    public string commodity_Icon;

    /// <summary>
    /// 商品类型
    /// </summary>
    [ColumnMapping("商品类型")]   
    public int commodity_type;

    /// <summary>
    /// 购买次数限制
    /// A value of 1 makes Packageshop save a bought flag and remove the pack after one successful
    /// payment; other values leave it on sale.
    /// </summary>
    [ColumnMapping("购买次数限制")]   
    public int Buy_limit;                       //购买限制（0不限购，1限购1次）
    [ColumnMapping("IAP索引")]
    public string IAP_IndexID;                  //IAP索引


    /// <summary>
    /// 购买消耗类型

    /// </summary>
    [ColumnMapping("购买消耗类型")]   
    public int consume_type;

    /// <summary>
    /// 购买消耗icon

    /// </summary>
    [ColumnMapping("购买消耗icon")]   
    public string consume_typeIcon;

    /// <summary>
    /// 原本需要数量
    /// </summary>
    [ColumnMapping("原本需要数量")]   
    public int Need_numb;                       //物品原价

    /// <summary>
    /// 实际需要数量

    /// </summary>
    [ColumnMapping("实际需要数量")]   
    public int Actual_numb;                     //物品折扣价

    /// <summary>
    /// 获得道具1类型
    /// </summary>
    [ColumnMapping("获得道具1类型")]   
    public int Prop_type01;                     //物品道具1类型
    
    /// <summary>
    /// 获得道具1ID
    /// </summary>
    [ColumnMapping("获得道具1ID")]   
    public int Prop_ID01;

    /// <summary>
    /// 获得道具1Icon

    /// </summary>
    [ColumnMapping("获得道具1Icon")]   
    public string get_typeIcon1;                          //类型物品1图标


    /// <summary>
    /// 获得道具1数量
    /// </summary>
    [ColumnMapping("获得道具1数量")]   
    public int Prop_numb01;                     //物品道具1数量
    
    
    /// <summary>
    /// 获得道具1额外数量
    /// </summary>
    [ColumnMapping("获得道具1额外数量")]   
    public int Prop_Addnumb01;

    /// <summary>
    /// 获得道具2类型
    /// </summary>
    [ColumnMapping("获得道具2类型")]   
    public int Prop_type02;                     //物品道具2类型

    /// <summary>
    /// 获得道具2ID
    /// </summary>
    [ColumnMapping("获得道具2ID")]   
    public int Prop_ID02;
    
    /// <summary>
    /// 获得道具2Icon

    /// </summary>
    [ColumnMapping("获得道具2Icon")]   
    public string get_typeIcon2;                          //类型物品2图标

    /// <summary>
    /// 获得道具2数量

    /// </summary>
    [ColumnMapping("获得道具2数量")]   
    public int Prop_numb02;                     //物品道具2数量

        /// <summary>
    /// 获得道具2额外数量
    /// </summary>
    [ColumnMapping("获得道具2额外数量")]   
    public int Prop_Addnumb02;

    /// <summary>
    /// 获得道具3类型

    /// </summary>
    [ColumnMapping("获得道具3类型")]   
    public int Prop_type03;                     //物品道具3类型

    /// <summary>
    /// 获得道具3ID

    /// </summary>
    [ColumnMapping("获得道具3ID")]   
    public int Prop_ID03; 
    
    /// <summary>
    /// 获得道具3Icon

    /// </summary>
    [ColumnMapping("获得道具3Icon")]   
    public string get_typeIcon3;                          //类型物品3图标

    /// <summary>
    /// 获得道具3数量
    /// </summary>
    [ColumnMapping("获得道具3数量")]   
    public int Prop_numb03;                     //物品道具3数量

    
    /// <summary>
    /// 获得道具3额外数量
    /// </summary>
    [ColumnMapping("获得道具3额外数量")]   
    public int Prop_Addnumb03;

    /// <summary>
    /// 获得道具4类型

    /// </summary>
    [ColumnMapping("获得道具4类型")]   
    public int Prop_type04;                     //物品道具4类型
    
    
    /// <summary>
    /// 获得道具4ID
    /// </summary>
    [ColumnMapping("获得道具4ID")]   
    public int Prop_ID04;

    /// <summary>
    /// 获得道具4Icon

    /// </summary>
    [ColumnMapping("获得道具4Icon")]   
    public string get_typeIcon4;                          //类型物品4图标
    
    
    /// <summary>
    /// 获得道具4数量
    /// </summary>
    [ColumnMapping("获得道具4数量")]   
    public int Prop_numb04;                     //物品道具4数量


    /// <summary>
    /// 获得道具4额外数量
    /// </summary>
    [ColumnMapping("获得道具4额外数量")]   
    public int Prop_Addnumb04;

    /// <summary>
    /// 获得道具5类型
    /// </summary>
    [ColumnMapping("获得道具5类型")]   
    public int Prop_type05;


    /// <summary>
    /// 获得道具5ID
    /// </summary>
    [ColumnMapping("获得道具5ID")]   
    public int Prop_ID05; 
    /// <summary>
    /// 获得道具5Icon

    /// </summary>
    [ColumnMapping("获得道具5Icon")]   
    public string get_typeIcon5;

    /// <summary>
    /// 获得道具5数量
    /// </summary>
    [ColumnMapping("获得道具5数量")]   
    public int Prop_numb05;  

    
    /// <summary>
    /// 获得道具5额外数量
    /// </summary>
    [ColumnMapping("获得道具5额外数量")]   
    public int Prop_Addnumb05;    

}
