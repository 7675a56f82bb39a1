/*
 * Keeps achievement progress and completion flags in SaveData. Progress lives in one integer
 * counter per achievement type, under the key "AchiType" plus the type. Every achievement that
 * shares a type reads and adds to the same counter. Completion is a separate per-ID bool under
 * "AchiComplete" plus the ID. Setting it also reports the ID to TalkingDataManager.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour {

	public AchievementManager ()
	{
		
	}

	public static void SetAchiProgress( int index ,int add )
	{
		// The ID only selects the type, so adding to one achievement also advances every other
		// achievement of that type.
		int achiType = DataBase.Instance.GetAchievementDataByID (index).Achi_Type;

		int saveNum = SaveData.GetInt ("AchiType" + achiType);
		
		SaveData.SetInt ("AchiType"+achiType , saveNum+add);
	}

	public static float GetAchiProgress ( AchievementData data )
	{
		// Percent from integer math: a counter of 7 with requirement 20 gives 700/20 = 35. The
		// result can pass 100, and a requirement of 0 throws DivideByZeroException.
		return SaveData.GetInt ("AchiType" + data.Achi_Type)*100 / data.Achi_Requirement;
	}

	public static float GetAchiProgress ( int index )
	{
		AchievementData data = DataBase.Instance.GetAchievementDataByID(index);

		return SaveData.GetInt ("AchiType" + data.Achi_Type)*100 / data.Achi_Requirement;
	}

	public static bool IsAchiComplete( int index )
	{
		if (SaveData.GetBool ("AchiComplete" + index)) {
			return true;
		} else {
			return false;
		}
	}

	public static void SetAchiComplete ( int index )
	{
		SaveData.SetBool ("AchiComplete" + index, true);

		// AchiComplete.id
		TalkingDataManager.Instance.AchiOnCompleted (index);
	}

	//是否达成 所有条件
	public static bool  RequirementMatch( AchievementData data )
	{
		// Compares the shared type counter with the requirement using the operator code. An
		// unknown code falls through to false.
		switch(data.Achi_Operator)
		{
		case ((int)AchievementData.Achi_Operator_Type.Equal):
			if(SaveData.GetInt ("AchiType" + data.Achi_Type) == data.Achi_Requirement )
			{
				return true;
			}
			break;
		case ((int)AchievementData.Achi_Operator_Type.Greater):
			if(SaveData.GetInt ("AchiType" + data.Achi_Type) > data.Achi_Requirement )
			{
				return true;
			}
			break;
		case ((int)AchievementData.Achi_Operator_Type.GreaterEqual):
			if(SaveData.GetInt ("AchiType" + data.Achi_Type) >= data.Achi_Requirement )
			{
				return true;
			}
			break;
		case ((int)AchievementData.Achi_Operator_Type.Less):
			if(SaveData.GetInt ("AchiType" + data.Achi_Type) < data.Achi_Requirement )
			{
				return true;
			}
			break;
		case ((int)AchievementData.Achi_Operator_Type.LessEqual):
			if(SaveData.GetInt ("AchiType" + data.Achi_Type) <= data.Achi_Requirement )
			{
				return true;
			}

			break;
		default:
			break ;
		}
		return false ;
	}
}
