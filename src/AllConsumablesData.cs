/*
 * Keeps item counts keyed by item ID and persists the whole table as one dictionary under the name
 * given to the constructor. Adding or deleting an item saves at once, while adjusting an existing
 * count does not, so a later save is needed to keep that change.
 */
using System.Collections.Generic;
using System;
/// <summary>
/// 道具信息 表
/// </summary>
public class AllConsumablesData {

    /// <summary>
    /// 道具管理类
    /// </summary>
    public Dictionary<int, int> ItemManager;

    string save_name;

    public AllConsumablesData(string saveName)
    {
        ItemManager = new Dictionary<int, int>();
        save_name = saveName;
    }

    /// <summary>
    /// 注册道具
    /// </summary>
    /// <param name="id"></param>
    /// <param name="_num"></param>
    public void AddConsumablesData(int id, int _num)
    {
        // For an existing ID the amount is added to the current count, not set, so 5 plus 3 gives
        // 8.
        if (ItemManager.ContainsKey(id))
        {
            SetConumableCount(id, _num);
        }
        else
        {
            ItemManager.Add(id, _num);
        }
        SaveItemData();
    }

    /// <summary>
    /// 数组长度
    /// </summary>
    /// <returns></returns>
    public int Length()
    {
        return ItemManager.Count;
    }

    /// <summary>
    /// 获取道具数量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetItemCount(int id)
    {
        int _num = 0;
        if (ItemManager.ContainsKey(id))
            _num = ItemManager[id];
        return _num;
    }


    /// <summary>
    /// 设置道具数量
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    public void SetConumableCount(int id, int num)
    {
        if (ItemManager.ContainsKey(id))
            ItemManager[id] += num;
    }

    /// <summary>
    /// 减少道具数量
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    public void ReduceConumableCount(int id, int num)
    {
        if (ItemManager.ContainsKey(id))
        {
            // An item is removed only when its count goes below 0. 3 − 3 leaves a stored 0 and is
            // not saved, while 3 − 4 removes the ID and saves.
            ItemManager[id] -= num;
            if (ItemManager[id] < 0)
            {
                DeletaConsumables(id);
            }
        }
    }

    /// <summary>
    /// 删除道具
    /// </summary>
    /// <param name="id"></param>
    public void DeletaConsumables(int id)
    {
        if (ItemManager.ContainsKey(id))
        {
            ItemManager.Remove(id);
        }
        SaveItemData();
    }

    /// <summary>
    /// 保存信息
    /// </summary>
    public void SaveItemData()
    {
        Dictionary<object, object> tempData = new Dictionary<object, object>();
        foreach (KeyValuePair<int, int> t in ItemManager)
        {
            tempData.Add(t.Key, t.Value);
        }
        SaveData.SetDictionary(save_name, tempData);
    }

    /// <summary>
    /// 读取信息
    /// </summary>
    public void LoadItemData()
    {
        // Dictionary.Add throws on a duplicate key, so this only works on an instance whose table
        // does not already hold the loaded IDs. Convert.ToInt32 turns the stored boxed values back
        // into ints.
        Dictionary<object, object> tempData = SaveData.GetDictionary(save_name);
        foreach (KeyValuePair<object, object> t in tempData)
        {
            ItemManager.Add(Convert.ToInt32(t.Key), Convert.ToInt32(t.Value));
        }
    }
}
