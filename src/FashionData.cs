using System;

[Serializable]
public class FashionData
{
    /// <summary>
    /// 装扮索引    
    /// </summary>
    [ColumnMapping("装扮索引")]    
    public  int Dressindex; 
    /// <summary>
    /// 角色ID    
    /// </summary>
    [ColumnMapping("角色ID")]    
    public  int roleID; 
    /// <summary>
    /// 索引    
    /// </summary>
    [ColumnMapping("索引")]    
    public  int index; 
    /// <summary>
    /// 名称    
    /// </summary>
    [ColumnMapping("名称")]    
    public  string name; 
    /// <summary>
    /// 描述    
    /// </summary>
    [ColumnMapping("描述")]    
    public  string describe; 
    /// <summary>
    /// 攻击    
    /// </summary>
    [ColumnMapping("攻击")]    
    public  int attack; 
    /// <summary>
    /// 血量    
    /// </summary>
    [ColumnMapping("血量")]    
    public  int HP; 
    /// <summary>
    /// 技能CD缩减
    /// </summary>
    [ColumnMapping("技能CD缩减(秒)")]    
    public  int coolDown; 
    /// <summary>
    /// buffID   
    /// </summary>
    [ColumnMapping("buffID")]    
    public  int buffID; 
    /// <summary>
    /// 模型名    
    /// </summary>
    [ColumnMapping("模型名")]    
    public  string modelName;
    /// <summary>
    /// icon名
    /// </summary>
    [ColumnMapping("icon名")]    
    public  string iconName; 
    /// <summary>
    /// 获取方式一类型    
    /// </summary>
    [ColumnMapping("获取方式一类型")]    
    public  int GetType01; 
    /// <summary>
    /// 获取方式一商品ID     
    /// </summary>
    [ColumnMapping("获取方式一商品ID")]    
    public  int getID01; 
    /// <summary>
    /// 获取方式描述1    
    /// </summary>
    [ColumnMapping("获得方式描述1")]    
    public  string getTypeDesc_1; 
    /// <summary>
    /// 获取方式二类型
    /// </summary>
    [ColumnMapping("获取方式二类型")]    
    public  int getType02; 
    /// <summary>
    ///获取方式二商品ID     
    /// </summary>
    [ColumnMapping("获取方式二商品ID")]    
    public  int getID02; 
    
    /// <summary>
    /// 获取方式描述 
    /// </summary>
    [ColumnMapping("获得方式描述2")]    
    public  string getTypeDesc_2; 

}
