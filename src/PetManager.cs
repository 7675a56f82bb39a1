/*
 * Stores pet levels and a three-slot battle team in SaveData under "PetLv" plus the pet index and
 * "PetTeam" plus the slot, and builds PetTeamInfo records joining a pet's DataBase entry with its
 * saved level.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetManager : MonoBehaviour
{
    public static int GetPetLv(int index)
    {
        return SaveData.GetInt("PetLv" + index);
    }

    /// <summary>
    /// Adds count to the saved level, capped at 99, and returns early at 99; level 97 plus 5 stores
    /// 99.
    /// </summary>
    public static void SetPetLv(int index, int count)
    {
        int value = GetPetLv(index);
        if (value == 99)
            return;
        SaveData.SetInt("PetLv" + index, Mathf.Min(value + count, 99));
    }

    /// <summary>
    /// Only slots 0 to 2 are written; others are logged and ignored. GetPetBattleTeamByPos does not
    /// check pos.
    /// </summary>
    public static void SetPetBattleTeam(int index, int pos)
    {
        if (pos >= 0 && pos <= 2)
            SaveData.SetInt("PetTeam" + pos, index);
        else
            Debug.LogError("设置宠物上阵队伍位置越界!!! 允许的值仅为0,1,2");
    }

    public static List<PetTeamInfo> GetPetBattleTeam()
    {
        List<PetTeamInfo> list = new List<PetTeamInfo>();
        int index0 = SaveData.GetInt("PetTeam0");
        int index1 = SaveData.GetInt("PetTeam1");
        int index2 = SaveData.GetInt("PetTeam2");

        list.Add(GetPetTeamInfo(index0));
        list.Add(GetPetTeamInfo(index1));
        list.Add(GetPetTeamInfo(index2));

        return list;
    }

    public static PetTeamInfo GetPetBattleTeamByPos(int pos)
    {
        PetTeamInfo pti = new PetTeamInfo();

        int indexId = SaveData.GetInt("PetTeam" + pos);

        pti = GetPetTeamInfo(indexId);

        return pti;
    }

    /// <summary>
    /// Growth scales with level minus one, so a level-1 pet has zero growth; pet_Growup01 of 3 at
    /// level 5 gives 12. An index with no pet data yields a PetTeamInfo with every field at zero.
    /// </summary>
    public static PetTeamInfo GetPetTeamInfo(int index)
    {
        PetData pi = DataBase.Instance.GetPetDataByIndex(index);
        PetTeamInfo pti = new PetTeamInfo();
        if (pi == null)
            return pti;

        pti.IndexId = index;
        pti.Lv = GetPetLv(index);
        pti.Buff01_ID = pi.pet_buff01_id;
        pti.pet_Growup01 = pi.pet_Growup01 * (pti.Lv - 1);
        pti.Buff02_ID = pi.pet_buff02_id;
        pti.pet_Growup02 = pi.pet_Growup02 * (pti.Lv - 1);

        return pti;
    }
}

public class PetTeamInfo
{
    public int IndexId { get; set; }
    public int Lv { get; set; }
    public int Buff01_ID { get; set; }
    public int pet_Growup01 { get; set; }
    public int Buff02_ID { get; set; }
    public int pet_Growup02 { get; set; }
}
