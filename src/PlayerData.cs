/*
 * Holds a single PlayerData made by GetInstance, which runs Load once; each field has its own
 * SaveData key, and every setter changes the field first and then writes that key, so the two
 * agree after each call. Load reads the wallet and counters from the store, loads the two
 * consumable sets, and refills the daily pop-up counters whenever the stored day string is not
 * today's. Score, distance and play time have no field and are kept only as running totals in
 * SaveData.
 */
using UnityEngine;
using System;

/// <summary>
/// 玩家数据: wallet, stamina, props and the daily pop-up counters, loaded from SaveData on first use
/// and saved at every change. The Set* of amounts take a signed change; callers check the balance first.
/// </summary>
public class PlayerData
{
    static PlayerData s_instance;

    // 新玩家的初始值; stamina starts empty and PhysicalStrengthTimer fills it to the cap at its first check.
    const int StartCoin = 1000;
    const int StartDiamond = 50;
    const int StartFood = 30;
    /// <summary> 每天结算后弹出礼包的次数 </summary>
    const int DailyPopTimes = 3;

    public int coin;
    public int diamond;
    public int physical_strength;
    public int food;

    public int runOverPopTimes;
    public int trainOverPopTimes;
    /// <summary> 当天是否已弹出过礼包 </summary>
    public bool isFirstInPop;
    public int achievementCount;
    public bool hasShareReward;
    /// <summary> 今天 (year, month, day) </summary>
    public Vector3 nowData;

    /// <summary> 材料 (碎片) </summary>
    public AllConsumablesData MaterialProps = new AllConsumablesData("MaterialProps");
    /// <summary> 战前道具 </summary>
    public AllConsumablesData PrewarProps = new AllConsumablesData("PrewarProps");

    public static PlayerData GetInstance()
    {
        if (s_instance == null)
        {
            s_instance = new PlayerData();
            s_instance.Load();
        }
        return s_instance;
    }

    void Load()
    {
        // A missing PlayerCoin key marks a first launch; coin, diamond and food then take the
        // start values instead of the store's.
        bool isNew = !SaveData.HasKey("PlayerCoin");
        coin = isNew ? StartCoin : SaveData.GetInt("PlayerCoin");
        diamond = isNew ? StartDiamond : SaveData.GetInt("PlayerDiamond");
        food = isNew ? StartFood : SaveData.GetInt("PlayerFood");
        // Stamina and achievement count read 0 from an empty store, and the share flag reads
        // false.
        physical_strength = SaveData.GetInt("PlayerPhysicalStrength");
        achievementCount = SaveData.GetInt("PlayerAchievementCount");
        hasShareReward = SaveData.GetBool("PlayerShareReward");
        MaterialProps.LoadItemData();
        PrewarProps.LoadItemData();

        DateTime today = DateTime.Now;
        nowData = new Vector3(today.Year, today.Month, today.Day);
        string day = today.ToString("yyyy-MM-dd");
        // GetString gives "" on a first launch, so that launch also takes the new-day branch; any
        // change of date, even backwards, resets the counters.
        if (SaveData.GetString("PlayerDay") == day)
        {
            runOverPopTimes = SaveData.GetInt("PlayerRunPopTimes");
            trainOverPopTimes = SaveData.GetInt("PlayerTrainPopTimes");
            isFirstInPop = SaveData.GetBool("PlayerFirstInPop");
        }
        else
        {
            // a new day
            SaveData.SetString("PlayerDay", day);
            SetRunPopTimes(DailyPopTimes);
            SetTrainPopTimes(DailyPopTimes);
            SetIsFirstInPop(false);
        }
        if (isNew)
        {
            // Adding zero stores the start values, so the next Load finds PlayerCoin: the 1000
            // coins saved here are read back as 1000 rather than set again.
            SetCoin(0);
            SetDiamond(0);
            SetFood(0);
        }
    }

    public void SetCoin(int add)
    {
        // A negative add spends; nothing here keeps the balance from going below zero.
        coin += add;
        SaveData.SetInt("PlayerCoin", coin);
    }

    public void SetDiamond(int add)
    {
        diamond += add;
        SaveData.SetInt("PlayerDiamond", diamond);
    }

    public void SetFood(int add)
    {
        food += add;
        SaveData.SetInt("PlayerFood", food);
    }

    public void SetPhysicalStrength(int add)
    {
        physical_strength += add;
        SaveData.SetInt("PlayerPhysicalStrength", physical_strength);
    }

    // 累计的成绩
    public void SetScore(int add)
    {
        // Reads, adds and writes back in one step; a missing key reads as 0, so the first call
        // stores add itself.
        SaveData.SetInt("PlayerScore", SaveData.GetInt("PlayerScore") + add);
    }

    public void SetDisance(int add)
    {
        SaveData.SetInt("PlayerDistance", SaveData.GetInt("PlayerDistance") + add);
    }

    public void SetPlayTime(int add)
    {
        SaveData.SetInt("PlayerPlayTime", SaveData.GetInt("PlayerPlayTime") + add);
    }

    public void SetRunPopTimes(int times)
    {
        // Unlike the wallet setters, this takes the new count, not a change.
        runOverPopTimes = times;
        SaveData.SetInt("PlayerRunPopTimes", times);
    }

    public void SetTrainPopTimes(int times)
    {
        trainOverPopTimes = times;
        SaveData.SetInt("PlayerTrainPopTimes", times);
    }

    public void SetIsFirstInPop(bool isPop)
    {
        isFirstInPop = isPop;
        SaveData.SetBool("PlayerFirstInPop", isPop);
    }

    public void SetachievementCount(int count)
    {
        achievementCount = count;
        SaveData.SetInt("PlayerAchievementCount", count);
    }

    public void SetShareReward(bool has)
    {
        hasShareReward = has;
        SaveData.SetBool("PlayerShareReward", has);
    }
}
