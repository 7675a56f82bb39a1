using System;

[Serializable]
public class ShopData
{

    /// <summary>
    /// 商品索引ID
    /// </summary>
    [ColumnMapping("商品索引ID")]   
    public int commodity_IndexID;
    
    /// <summary>
    /// 商品名称
    /// </summary>
    [ColumnMapping("商品名称ID")]   
    public string commodity_Name;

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
    /// </summary>
    [ColumnMapping("购买次数限制")]   
    public int Buy_limit;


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
    public int Need_numb;

    /// <summary>
    /// 实际需要数量

    /// </summary>
    [ColumnMapping("实际需要数量")]   
    public int Actual_numb;

    /// <summary>
    /// 获得道具1类型
    /// </summary>
    [ColumnMapping("获得道具1类型")]   
    public int Prop_type01;
    
    /// <summary>
    /// 获得道具1ID
    /// </summary>
    [ColumnMapping("获得道具1ID")]   
    public int Prop_ID01;

    /// <summary>
    /// 获得道具1Icon

    /// </summary>
    [ColumnMapping("获得道具1Icon")]   
    public string get_typeIcon1;


    /// <summary>
    /// 获得道具1数量
    /// </summary>
    [ColumnMapping("获得道具1数量")]   
    public int Prop_numb01;
    
    
    /// <summary>
    /// 获得道具1额外数量
    /// </summary>
    [ColumnMapping("获得道具1额外数量")]   
    public int Prop_Addnumb01;

    /// <summary>
    /// 获得道具2类型
    /// </summary>
    [ColumnMapping("获得道具2类型")]   
    public int Prop_type02;

    /// <summary>
    /// 获得道具2ID
    /// </summary>
    [ColumnMapping("获得道具2ID")]   
    public int Prop_ID02;
    
    /// <summary>
    /// 获得道具2Icon

    /// </summary>
    [ColumnMapping("获得道具2Icon")]   
    public string get_typeIcon2;

    /// <summary>
    /// 获得道具2数量

    /// </summary>
    [ColumnMapping("获得道具2数量")]   
    public int Prop_numb02;

        /// <summary>
    /// 获得道具2额外数量
    /// </summary>
    [ColumnMapping("获得道具2额外数量")]   
    public int Prop_Addnumb02;

    /// <summary>
    /// 获得道具3类型

    /// </summary>
    [ColumnMapping("获得道具3类型")]   
    public int Prop_type03;

    /// <summary>
    /// 获得道具3ID

    /// </summary>
    [ColumnMapping("获得道具3ID")]   
    public int Prop_ID03; 
    
    /// <summary>
    /// 获得道具3Icon

    /// </summary>
    [ColumnMapping("获得道具3Icon")]   
    public string get_typeIcon3;

    /// <summary>
    /// 获得道具3数量
    /// </summary>
    [ColumnMapping("获得道具3数量")]   
    public int Prop_numb03; 

    
    /// <summary>
    /// 获得道具3额外数量
    /// </summary>
    [ColumnMapping("获得道具3额外数量")]   
    public int Prop_Addnumb03;

    /// <summary>
    /// 获得道具4类型

    /// </summary>
    [ColumnMapping("获得道具4类型")]   
    public int Prop_type04;
    
    
    /// <summary>
    /// 获得道具4ID
    /// </summary>
    [ColumnMapping("获得道具4ID")]   
    public int Prop_ID04;

    /// <summary>
    /// 获得道具4Icon

    /// </summary>
    [ColumnMapping("获得道具4Icon")]   
    public string get_typeIcon4;
    
    
    /// <summary>
    /// 获得道具4数量
    /// </summary>
    [ColumnMapping("获得道具4数量")]   
    public int Prop_numb04;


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
