using System;

[Serializable]
public class LevelUpData
{
    /// <summary>
    /// 当前角色等级
    /// </summary>
    [ColumnMapping("当前角色等级")]    
    public  int level; 
    /// <summary>
    ///角色类型    
    /// </summary>
    [ColumnMapping("角色类型")]    
    public  int Role_type; 
    /// <summary>
    ///角色ID    
    /// </summary>
    [ColumnMapping("角色ID")]    
    public  int RoleID; 
    /// <summary>
    ///升级需要道类型    
    /// </summary>
    [ColumnMapping("升级需要道具1类型")]    
    public  int level_type; 
    /// <summary>
    ///道具ID    
    /// </summary>
    [ColumnMapping("道具ID")]    
    public  int PropID; 
    /// <summary>
    ///升级需要道具数量    
    /// </summary>
    [ColumnMapping("升级需要道具1数量")]    
    public  int level_need_num;  
    
}
