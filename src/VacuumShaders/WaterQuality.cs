/*
 * Water quality levels, where a higher number means higher quality.
 */
using UnityEngine;


namespace VacuumShaders
{
	namespace CurvedWorld
	{
		namespace Water
		{
			#region ENUMS
			public enum WaterQuality
			{
				 High = 2, 
				 Medium = 1,
				 Low = 0
			}
			#endregion
		}
	}
}
