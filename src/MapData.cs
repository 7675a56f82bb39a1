using System;

[Serializable]
public class MapData
{
    /// <summary>
    /// ID    
    /// </summary>
    [ColumnMapping("索引")]    
    public int index;

    /// <summary>
    /// 地图名称    
    /// </summary>
    [ColumnMapping("地图名称")]    
    public string mapName;

    /// <summary>
    /// 跑道开口方向

    /// </summary>
    [ColumnMapping("开口方向")]    
    public int direction;

    /// <summary>
    ///跑道类型    
    /// </summary>
    [ColumnMapping("地图类型")]    
    public int mapType;

    /// <summary>
    /// 跑道弯道类型

    /// </summary>
    [ColumnMapping("弯道类型")]    
    public int curveType; 

    /// <summary>
    /// 跑道场景名
    /// </summary>
    [ColumnMapping("场景名")]    
    public string sceneName; 


}
