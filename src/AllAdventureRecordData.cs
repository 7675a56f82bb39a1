/*
 * One entry in a score ranking: the three hero IDs and levels of a team and its score. They are
 * stored in SaveData under keys that end with the caller's key. CompareTo sorts higher scores
 * first, so a sorted list puts the best record at index 0.
 */
using UnityEngine;
using System;

/// <summary>
/// 单个 副本 成绩排序
/// </summary>
public class AllAdventureRecordData:IComparable
{
    public int[] hero_id;
    public int[] hero_evel;
    public int record_num;

    public AllAdventureRecordData()
    {
        hero_id = new int[3];
        hero_evel = new int[3];
        // Starts at -99, below any score of 0 or more, so an unset record sorts last.
        record_num = -99;
    }

    public void Set(int[] _id,int [] _level,int _score)
    {
        // Stores the caller's arrays themselves, not copies.
        hero_id = _id;
        hero_evel = _level;
        record_num = _score;
    }

    public void Save(string key)
    {
        SaveData.SetIntArray("AdventureHeroId"  + key, hero_id);
        SaveData.SetIntArray("AdventureHeroLevel" + key, hero_evel);
        SaveData.SetInt("AdventureNum" + key, record_num);
    }

    public void Load(string key)
    {
        // A missing key leaves the current value and only logs the key name.
        if (SaveData.HasKey("AdventureHeroId" + key))
        {
            hero_id = SaveData.GetIntArray("AdventureHeroId" + key);
        }
        else
        {
            Debug.Log("AdventureHeroId" + key);
        }

        if (SaveData.HasKey("AdventureHeroLevel" + key))
        {
            hero_evel = SaveData.GetIntArray("AdventureHeroLevel" + key);
        }
        else
        {
            Debug.Log("AdventureHeroLevel" + key);
        }

        if (SaveData.HasKey("AdventureNum" + key))
        {
            record_num = SaveData.GetInt("AdventureNum" + key);
        }
        else
        {
            Debug.Log("AdventureNum" + key);
        }
        
    }

    public int CompareTo(object obj)
    {
        if(obj != null && obj is AllAdventureRecordData)
        {
            AllAdventureRecordData other = obj as AllAdventureRecordData;
            if(this.record_num > other.record_num)
            {
                return -1;
            }
            else if(this.record_num == other.record_num)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            throw new ArgumentException("record_num");
        }
    }
}
