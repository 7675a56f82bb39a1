using System;

[Serializable]
public class GameParamsData
{
    /// <summary>
    /// ID    
    /// </summary>
    [ColumnMapping("索引")]    
    public  int index; 
    /// <summary>
    ///训练场模式时间限制    
    /// </summary>
    [ColumnMapping("训练场模式时间限制")]    
    public  int tr_timeLimit; 
    /// <summary>
    ///训练场模式距离条件    
    /// </summary>
    [ColumnMapping("训练场模式距离条件")]    
    public  int tr_distanceLimit; 
    /// <summary>
    ///训练场模式金币基础消耗   
    /// </summary>
    [ColumnMapping("训练场模式金币基础消耗")]    
    public  int tr_coinConsum; 
    /// <summary>
    ///训练场模式金币消耗系数_A   
    /// </summary>
    [ColumnMapping("训练场模式金币消耗系数_A")]    
    public  int tr_coinConsumParam_A; 
    /// <summary>
    ///训练场模式金币消耗系数_B   
    /// </summary>
    [ColumnMapping("训练场模式金币消耗系数_B")]    
    public  int tr_coinConsumParam_B;
    /// <summary>
    ///训练场次数累积刷新时间
    /// </summary>
    [ColumnMapping("训练场次数累积刷新时间(整点)")]    
    public  int tr_refreshTime; 
    /// <summary>
    ///训练场宝箱每天最多产出钻石次数    
    /// </summary>
    [ColumnMapping("训练场宝箱每天最多产出钻石次数")]    
    public  int tr_dropDiamondTimes;
    /// <summary>
    ///训练场宝箱掉落ID    
    /// </summary>
    [ColumnMapping("训练场宝箱掉落ID")]    
    public  int tr_boxDropID; 
    /// <summary>
    ///恢复一点体力需要时间
    /// </summary>
    [ColumnMapping("恢复1点体力需要时间（秒）")]    
    public  int recoverStrengthTime;     
    /// <summary>
    ///自然恢复体力值上限
    /// </summary>
    [ColumnMapping("自然恢复体力上限")]    
    public  int strengthMax;     
    /// <summary>
    ///冒险岛模式体力消耗条件    
    /// </summary>
    [ColumnMapping("冒险岛模式体力消耗")]    
    public  int ad_strengthConsum;     
    /// <summary>
    ///冒险岛模式触发Boss要求怪物击杀数    
    /// </summary>
    [ColumnMapping("冒险岛模式触发Boss要求怪物击杀数")]    
    public  int ad_bossNeedMonsterNumb; 
    /// <summary>
    ///冒险岛血量增长系数    
    /// </summary>
    [ColumnMapping("冒险岛血量增长系数")]    
    public  int ad_HPAddParam; 
    /// <summary>
    ///冒险岛攻击增长系数    
    /// </summary>
    [ColumnMapping("冒险岛攻击增长系数")]    
    public  int ad_AttackAddParam;
    /// <summary>
    ///冒险岛基础游戏时间
    /// </summary>
    [ColumnMapping("冒险岛基础游戏时间（秒）")]    
    public  int ad_baseTime; 
    /// <summary>
    ///冒险岛附加游戏时间系数
    /// </summary>
    [ColumnMapping("冒险岛附加游戏时间系数（秒）")]    
    public  int ad_attachTimeParam; 
    /// <summary>
    ///冒险岛Boss击杀游戏进度增加系数_A    
    /// </summary>
    [ColumnMapping("冒险岛Boss击杀游戏进度增加系数_A")]    
    public  int ad_killBossAddParam_A; 
    /// <summary>
    ///冒险岛Boss击杀游戏进度增加系数_B    
    /// </summary>
    [ColumnMapping("冒险岛Boss击杀游戏进度增加系数_B")]    
    public  int ad_killBossAddParam_B; 
    /// <summary>
    ///冒险岛倍数奖励距离    
    /// </summary>
    [ColumnMapping("冒险岛倍数奖励距离")]    
    public  int ad_awardDistance; 
    /// <summary>
    ///冒险岛倍数奖励系数    
    /// </summary>
    [ColumnMapping("冒险岛倍数奖励系数")]    
    public  int ad_awardParam; 
    /// <summary>
    ///冒险岛积分距离参数    
    /// </summary>
    [ColumnMapping("冒险岛积分距离参数")]    
    public  int ad_scoreParam; 



}
