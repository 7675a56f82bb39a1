using System;

[Serializable]
public class RoleUpgradeData
{
    /// <summary>
    /// 当前角色等级
    /// </summary>
    [ColumnMapping("当前角色等级")]    
    public  int HeroGrade; 
    /// <summary>
    ///角色类型    
    /// </summary>
    [ColumnMapping("角色类型")]    
    public  string RoleType; 
    /// <summary>
    ///角色ID    
    /// </summary>
    [ColumnMapping("角色ID")]    
    public  int RoleId; 
    /// <summary>
    ///升级需要道类型    
    /// </summary>
    [ColumnMapping("升级需要道具1类型")]    
    public  string UpgradepProps1; 
    /// <summary>
    ///道具ID    
    /// </summary>
    [ColumnMapping("道具ID")]    
    public  int GradeID; 
    /// <summary>
    ///升级需要道具数量    
    /// </summary>
    [ColumnMapping("升级需要道具1数量")]    
    public  int GradeNumb;  

}
