using System;


/// <summary>
/// 教学表
/// </summary>
[Serializable]
public class TeachData
{
    /// <summary>
    /// 索引
    /// </summary> 
    [ColumnMapping("索引")]    
    public int index;

    ///<summary>
    ///大步骤
    ///</summary>
    [ColumnMapping("大步骤")]    
    public int big_index;

    /// <summary>
    /// 是否跳过 
    /// </summary>
    [ColumnMapping("是否跳过")]    
    public int isJump;

    /// <summary>
    /// 是否能够点击高亮区域 
    /// </summary>
    [ColumnMapping("是否高亮区域点击")]    
    public int isCanTouch;

    /// <summary>
    /// 对话框的位置
    /// </summary> 
    [ColumnMapping("对话框位置(x;y)")]    
    public string dialog_pos;


    /// <summary>
    /// 高亮框起始位置
    /// </summary> 
    [ColumnMapping("起始位置(x;y)")]    
    public string rect_xy;

    /// <summary>
    /// 高亮框宽高
    /// </summary> 
    [ColumnMapping("宽高(w;h)")]    
    public string rect_wh;

    /// <summary>
    /// 文字说明 
    /// </summary>
    [ColumnMapping("文字说明")]    
    public string teach_info;



}
