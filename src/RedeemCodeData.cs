/*
 * Holds one redeem code row. limitDate turns the timeLimit text into a DateTime.
 */
using UnityEngine;
using System;

[Serializable]
public class RedeemCodeData
{
    /// <summary>
    /// ID    
    /// </summary>
    [ColumnMapping("索引ID")]    
    public  int index;     
    /// <summary>
    ///兑换码    
    /// </summary>
    [ColumnMapping("兑换码")]    
    public  string redeemCode; 
    /// <summary>
    ///类型     
    /// </summary>
    [ColumnMapping("兑换码类型")]    
    public  string type;     
    /// <summary>
    ///时间限制
    /// </summary>
    [ColumnMapping("兑换码有效期限")]     
    public  string timeLimit; 
    /// <summary>
    ///奖励ID
    /// </summary>
    [ColumnMapping("兑换码奖励ID")]    
    public  int codeAwardID;

    public DateTime limitDate
    {
        get{
            // Parts 0, 1 and 2 become year, month and day. A null timeLimit, fewer than three
            // parts or non-numeric parts make this throw, and the text is parsed again on every
            // read.
            string[] temps = timeLimit.Split('-');
            return new DateTime(Convert.ToInt32(temps[0]),Convert.ToInt32(temps[1]),Convert.ToInt32(temps[2]));
        }
    }

}
