/*
 * Holds one formation row of eleven lane cells, the columns X-5 through X5, plus a difficulty
 * value. After the columns are filled, InitFormationData must run to turn each cell string into a
 * PosInfo carrying its lane offset. PosInfo splits a cell on ';' into type, id and AI type, and
 * sets any missing trailing part to zero.
 */
using System;

[Serializable]
public class FormationData
{
    /// <summary>
    /// 索引

    /// </summary>
    [ColumnMapping("索引")]    
    public int index;

    /// <summary>
    /// X-5坐标

    /// </summary>
    [ColumnMapping("X坐标-5")]    
    public string  posInfoX_1;

    /// <summary>
    /// X-4坐标

    /// </summary>
    [ColumnMapping("X坐标-4")]    
    public string  posInfoX_2;

    /// <summary>
    /// X-3坐标

    /// </summary>
    [ColumnMapping("X坐标-3")]    
    public string  posInfoX_3;

    /// <summary>
    /// X-2坐标

    /// </summary>
    [ColumnMapping("X坐标-2")]    
    public string  posInfoX_4;

    /// <summary>
    /// X-1坐标

    /// </summary>
    [ColumnMapping("X坐标-1")]    
    public string  posInfoX_5;

    /// <summary>
    /// X0坐标

    /// </summary>
    [ColumnMapping("X坐标0")]    
    public string  posInfoX_6;

    /// <summary>
    /// X1坐标

    /// </summary>
    [ColumnMapping("X坐标1")]    
    public string  posInfoX_7;

    /// <summary>
    /// X2坐标

    /// </summary>
    [ColumnMapping("X坐标2")]    
    public string  posInfoX_8;

    /// <summary>
    /// X3坐标
    /// </summary>
    [ColumnMapping("X坐标3")]    
    public string  posInfoX_9;

    /// <summary>
    /// X4坐标
    /// </summary>
    [ColumnMapping("X坐标4")]    
    public string  posInfoX_10;

    /// <summary>
    /// X5坐标
    /// </summary>
    [ColumnMapping("X坐标5")]    
    public string  posInfoX_11;

    /// <summary>
    /// 难度系数

    /// </summary>
    [ColumnMapping("难度系数")]    
    public int diffcultyDegree;
    /// <summary>
    /// Holds nulls until InitFormationData runs. Index 0 is lane -5 and index 10 is lane 5, so lane
    /// x sits at index x + 5.
    /// </summary>
    public PosInfo[] posInfo = new PosInfo[11];
       
    /// <summary>
    /// 解释坐标信息
    /// </summary>
    public void InitFormationData ()
    {
        // A null cell still yields a PosInfo object, but all of its numeric fields stay 0,
        // including xPos.
        posInfo[0] = new PosInfo(posInfoX_1,-5);
        posInfo[1] = new PosInfo(posInfoX_2,-4);
        posInfo[2] = new PosInfo(posInfoX_3,-3);
        posInfo[3] = new PosInfo(posInfoX_4,-2);
        posInfo[4] = new PosInfo(posInfoX_5,-1);
        posInfo[5] = new PosInfo(posInfoX_6, 0);
        posInfo[6] = new PosInfo(posInfoX_7,1);
        posInfo[7] = new PosInfo(posInfoX_8,2);
        posInfo[8] = new PosInfo(posInfoX_9,3);
        posInfo[9] = new PosInfo(posInfoX_10,4);
        posInfo[10] = new PosInfo(posInfoX_11,5);
        
    }
    
}

public class PosInfo {
    public string srcInfo;
    public int type;
    public int id;
    public int aiType;
    public int xPos;
    /// <summary>
    /// Example: "2;105;1" gives type 2, id 105 and aiType 1, while "2;105" gives aiType 0. A
    /// non-numeric part makes Convert.ToInt32 throw, and parts after the third are ignored.
    /// </summary>
    public PosInfo(string srcInf, int xpos)
    {

        // Returns before xPos and srcInfo are set, so they stay 0 and null.
        if(srcInf == null)
        {
            return;
        }
        
        xPos = xpos;
        srcInfo = srcInf;
        string[] data = srcInf.Split(new char[] { ';' });
        if (data.Length >= 3)
        {
            type = Convert.ToInt32(data[0]);
            id = Convert.ToInt32(data[1]);
            aiType = Convert.ToInt32(data[2]);
        }
        else if (data.Length == 2) 
        {
            type = Convert.ToInt32(data[0]);
            id = Convert.ToInt32(data[1]);
            aiType = 0;
        }
        else if (data.Length == 1)
        {
            // A single value such as "3" sets only type.
            type = Convert.ToInt32(data[0]);
            id = 0;
            aiType = 0;
        }
        else
        {
            type = 0;
            id = 0;
            aiType = 0;                      
        }
    }
}
