using System;

[Serializable]
public class PetData
{
    
    /// <summary>
    /// 宠物ID

    /// </summary>
    [ColumnMapping("宠物ID")]    
    public  int pet_index;

    /// <summary>
    /// 宠物名称
    /// </summary>
    [ColumnMapping("宠物名")]    
    public string pet_name;

    /// <summary>
    /// 宠物描述

    /// </summary>
    [ColumnMapping("宠物描述")]    
    public string pet_describe;

    /// <summary>
    /// 宠物品质

    /// </summary>
    [ColumnMapping("宠物品质")]    
    public int pet_quality; 

    /// <summary>
    /// 宠物模型资源
    /// </summary>
    [ColumnMapping("宠物模型")]    
    public string model_name; 

    /// <summary>
    /// 宠物虚拟模型资源
    /// </summary>
    [ColumnMapping("宠物虚拟模型")]    
    public string pet_virtual_model;  

    /// <summary>
    /// 宠物Icon 资源
    /// </summary>
    [ColumnMapping("宠物Icon")]    
    public string icon_rolecard;
   
    /// <summary>
    /// 宠物BUFF技能1类型
    /// </summary>
    [ColumnMapping("宠物BUFF技能1类型")]    
    public int pet_attribute01;

    /// <summary>
    /// 宠物BUFF技能1ID

    /// </summary>
    [ColumnMapping("宠物BUFF技能1ID")]    
    public  int pet_buff01_id; 

        /// <summary>
    /// 宠物BUFF技能1介绍
    /// </summary>
    [ColumnMapping("宠物BUFF技能1描述")]    
    public string pet_describe01; 

    /// <summary>
    /// 宠物BUFF技能1基础值
    /// </summary>
    [ColumnMapping("宠物BUFF技能1基础值（万分比）")]    
    public int pet_Basics01;

    /// <summary>
    /// 宠物BUFF技能1成长值
    /// </summary>
    [ColumnMapping("宠物BUFF技能1成长值（万分比）")]    
    public int pet_Growup01;



    /// <summary>
    /// 宠物BUFF技能2类型
    /// </summary>
    [ColumnMapping("宠物BUFF技能2类型")]    
    public int pet_attribute02;

    /// <summary>
    /// 宠物BUFF技能2ID

    /// </summary>
    [ColumnMapping("宠物BUFF技能2ID")]    
    public  int pet_buff02_id; 

    /// <summary>
    /// 宠物BUFF技能2描述
    /// </summary>
    [ColumnMapping("宠物BUFF技能2描述")]    
    public string pet_describe02; 

    /// <summary>
    /// 宠物BUFF技能2基础值
    /// </summary>
    [ColumnMapping("宠物BUFF技能2基础值（万分比）")]    
    public int pet_Basics02;

    /// <summary>
    /// 宠物BUFF技能2成长值
    /// </summary>
    [ColumnMapping("宠物BUFF技能2成长值（万分比）")]    
    public int pet_Growup02;



}
