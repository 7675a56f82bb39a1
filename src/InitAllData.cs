using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 初始化数据 at boot: the heroes with their saved progress, the dress data, the adventure records
/// and the battle team.
/// </summary>
public static class InitAllData
{
    public static void LoadHeroData()
    {
        GameAttribute ga = GameAttribute.gameAttribute;
        // allCharacters[i] is hero id 20001 + i
        HeroData[] heroes = DataBase.Instance.HeroDatas.OrderBy(h => h.index).ToArray();
        ga.allCharacters = new CharacterInfos[heroes.Length];
        GlobalData.s_DressUpData = new int[heroes.Length][];
        for (int i = 0; i < heroes.Length; i++)
        {
            CharacterInfos info = new CharacterInfos();
            info.InitDataBase(heroes[i].index);
            info.LoadCharacterInfos();
            info.InitDressAttribute();
            info.InitAttribute();
            ga.allCharacters[i] = info;

            GlobalData.s_DressUpData[i] = SaveData.HasKey("DressUpData" + i)
                ? SaveData.GetIntArray("DressUpData" + i)
                : new int[DataBase.Instance.GetFashionDatasByHeroID(info.hero_id).Length];
        }

        LoadAdventureRecord(GlobalData.s_adventureScoreData, "Score");
        LoadAdventureRecord(GlobalData.s_adventureDistanceData, "Distance");
        LoadBattleHero();
    }

    // Pad_Calc saves the records under key + 0..9.
    static void LoadAdventureRecord(List<AllAdventureRecordData> records, string key)
    {
        records.Clear();
        for (int i = 0; i < 10 && SaveData.HasKey("AdventureNum" + key + i); i++)
        {
            AllAdventureRecordData record = new AllAdventureRecordData();
            record.Load(key + i);
            records.Add(record);
        }
    }

    /// <summary> The saved battle team into currentUseCharacters (the first three heroes when nothing is saved) </summary>
    public static void LoadBattleHero()
    {
        GameAttribute ga = GameAttribute.gameAttribute;
        int[] indexs = GlobalData.GetBattlePlayerIndexData();
        for (int i = 0; i < ga.currentUseCharacters.Length; i++)
        {
            ga.currentUseCharacters[i] = indexs[i] >= 0 ? ga.allCharacters[indexs[i]].Clone() : null;
        }
    }
}
