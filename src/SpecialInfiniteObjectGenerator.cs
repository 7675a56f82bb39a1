/*
 * Runs a special map variant: it keeps pools of road, item and obstacle prefabs keyed by name,
 * loads a new copy from the Resources RoadsPrefab folder whenever no idle copy exists, and builds
 * roads two layers ahead of the current one. It also supplies map difficulty in batches of ten
 * values from a randomly chosen difficulty set, and handles item pickups. One item type switches
 * the map, by choosing a new map type, clearing the shared pools and jumping scenes, after which
 * ChangeMap resets the player and regenerates the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialInfiniteObjectGenerator : MonoBehaviour
{
	public Transform roadsParent;
	public SpecialRoadScript currentRoad;
	/// <summary>
	/// Keyed by prefab name, and each list holds every copy ever instantiated, whether in use or
	/// not.
	/// </summary>
	public Dictionary<string, List<SpecialRoadScript>> RoadsPool = new Dictionary<string, List<SpecialRoadScript>> ();
	public Dictionary<string, List<ItemScript>> ItemsPool = new Dictionary<string, List<ItemScript>> ();
	public Transform itemsPoolParent;
	public Transform obstaclePoolParent;
	public Dictionary<string,List<ObstacleBase>> ObstaclePool = new Dictionary<string, List<ObstacleBase>> ();
	MapDifficultData mapDifficulty;
	/// <summary>
	/// Position in the current batch of ten difficulties; -1 means that a new batch must be picked.
	/// </summary>
	int diffcultIndex = -1;

	public void Awake ()
	{
		RoadsPool.Clear ();
		ItemsPool.Clear ();
		// Registers this generator with the GameManager after clearing the pools.
		GameManager.Instance.InitMapObject (this);
	}

	public void GeneratMap (SpecialRoadScript curRoad)
	{
		currentRoad = curRoad;
		// If the next layer already exists, only the layer after it is built. Otherwise both
		// layers are built, so the result is always two layers ahead.
		if (currentRoad.nextRoads != null && currentRoad.nextRoads.Count > 0) {
			foreach (SpecialRoadScript item in currentRoad.nextRoads) {
				item.CreatNextRoads (item.curMapData.mapType);
			}
		} else {
			currentRoad.CreatNextRoads (currentRoad.curMapData.mapType);
			foreach (SpecialRoadScript item in currentRoad.nextRoads) {
				item.CreatNextRoads (item.curMapData.mapType);
			}
		}
	}

	public SpecialRoadScript GetNoUsedRoad (string roadName)
	{
		SpecialRoadScript item = null;

		// Returns the first non-null copy whose isUse flag is false. This method does not set
		// isUse, so asking again before the caller marks the copy returns the same instance.
		if (RoadsPool.ContainsKey (roadName)) {
			List<SpecialRoadScript> tmpList = RoadsPool [roadName];
			for (int i = 0; i < tmpList.Count; i++) {
				if (tmpList [i] != null && !tmpList [i].isUse) {
					item = tmpList [i];
					break;
				}
			}
			// No idle copy exists, so a new one is loaded, parented under roadsParent and added to
			// the pool.
			if (item == null) {
				//load a new road
				GameObject nRoad = Resources.Load<GameObject> ("RoadsPrefab/" + roadName);
				GameObject go = Instantiate (nRoad);
				go.transform.parent = roadsParent;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				SpecialRoadScript road = go.transform.GetComponent<SpecialRoadScript> ();
				RoadsPool [roadName].Add (road);
				item = road;
			}
		} else {
			// First request for this name: creates the list, then loads the first copy.
			RoadsPool.Add (roadName, new List<SpecialRoadScript> ());
			//load a new road
			GameObject nRoad = Resources.Load<GameObject> ("RoadsPrefab/" + roadName);
			GameObject go = Instantiate (nRoad);
			go.transform.parent = roadsParent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			SpecialRoadScript road = go.transform.GetComponent<SpecialRoadScript> ();
			RoadsPool [roadName].Add (road);
			item = road;
		}
		return item;
	}

	/// <summary>
	/// Same lookup-or-instantiate flow as for roads, with copies parented under itemsPoolParent;
	/// item prefabs are also loaded from the RoadsPrefab folder.
	/// </summary>
	public ItemScript GetNoUsedItem (string itemName)
	{
		ItemScript item = null;
		if (ItemsPool.ContainsKey (itemName)) {
			List<ItemScript> tmpList = ItemsPool [itemName];
			for (int i = 0; i < tmpList.Count; i++) {
				if (tmpList [i] != null && !tmpList [i].isUse) {
					item = tmpList [i];
					break;
				}
			}
			if (item == null) {
				GameObject nRoad = Resources.Load<GameObject> ("RoadsPrefab/" + itemName);
				GameObject go = Instantiate (nRoad);
				go.transform.parent = itemsPoolParent;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				ItemScript road = go.transform.GetComponent<ItemScript> ();
				ItemsPool [itemName].Add (road);
				item = road;
			}
		} else {
			ItemsPool.Add (itemName, new List<ItemScript> ());
			GameObject nRoad = Resources.Load<GameObject> ("RoadsPrefab/" + itemName);
			GameObject go = Instantiate (nRoad);
			go.transform.parent = itemsPoolParent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			ItemScript road = go.transform.GetComponent<ItemScript> ();
			ItemsPool [itemName].Add (road);
			item = road;
		}
		return item;
	}

	/// <summary>
	/// Same flow again for obstacles, parented under obstaclePoolParent, and it returns the
	/// ObstacleBase component.
	/// </summary>
	public ObstacleBase GetNoUsedObstacle (string obstacleName)
	{
		ObstacleBase item = null;
		if (ObstaclePool.ContainsKey (obstacleName)) {
			List<ObstacleBase> tmpList = ObstaclePool [obstacleName];
			for (int i = 0; i < tmpList.Count; i++) {
				if (tmpList [i] != null && !tmpList [i].isUse) {
					item = tmpList [i];
					break;
				}
			}
			if (item == null) {
				GameObject nRoad = Resources.Load<GameObject> ("RoadsPrefab/" + obstacleName);
				GameObject go = Instantiate (nRoad);
				go.transform.parent = obstaclePoolParent;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				ObstacleBase road = go.transform.GetComponent<ObstacleBase> ();
				ObstaclePool [obstacleName].Add (road);
				item = road;
			}
		} else {
			ObstaclePool.Add (obstacleName, new List<ObstacleBase> ());
			GameObject nRoad = Resources.Load<GameObject> ("RoadsPrefab/" + obstacleName);
			GameObject go = Instantiate (nRoad);
			go.transform.parent = obstaclePoolParent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			ObstacleBase road = go.transform.GetComponent<ObstacleBase> ();
			ObstaclePool [obstacleName].Add (road);
			item = road;
		}
		return item;
	}

	public int GetMapDiffculty ()
	{
		// At -1 or after index 9, picks a random type-1 difficulty set and restarts, so each batch
		// uses indexes 0 to 9: the first call returns element 0, the tenth returns element 9, and
		// the eleventh starts a new batch.
		if (diffcultIndex == -1 || diffcultIndex == 9) { //新随机一批地图难度
			diffcultIndex = -1;
			MapDifficultData[] mdf = DataBase.Instance.GetMapDifficultyByType (1);
			int difficult = Random.Range (0, mdf.Length);           
			mapDifficulty = DataBase.Instance.GetMapDifficultyByIndex (mdf [difficult].index);
		}
		diffcultIndex++;
		return mapDifficulty.difficultArray [diffcultIndex];
	}

	public void OnEnable ()
	{

		// Background music depends on the play mode; other modes start none.
		if (GlobalData.s_playMode == GlobalData.Mode_Normal) {
			AudioManager.Instance.BGMPlay ("music_jiangliguanka");
		} else if (GlobalData.s_playMode == GlobalData.Mode_Training) {
			AudioManager.Instance.BGMPlay ("music_xunlianchang");
		}
	}

	public void Start ()
	{
	}

	public void TriggeredItem (ItemScript itemscript, int playerID)
	{
		// Item type 7 switches the map instead of only granting a buff.
		if (itemscript.itemdt.itemType == 7) {
			// Ignores further triggers until DelayChangeTransState clears the flag one second
			// later.
			if (PlayerManager.instance.isTriggerTrans)
				return;
			PlayerManager.instance.isTriggerTrans = true;
			int newMapType;
			// Random.Range on ints excludes 4, so the draw is 1, 2 or 3. Rejecting 2 and the
			// current type leaves 3 when the current type is 1, 1 when it is 3, and either one
			// when it is 2.
			while (true) {
				newMapType = Random.Range (1, 4);
				if (newMapType != InfiniteObjectGenerator.instance.curMapType && newMapType != 2)
					break;
			}
			InfiniteObjectGenerator.instance.curMapType = newMapType;
			MapData[] newMapData = DataBase.Instance.GetMapDatasByMapType (newMapType);
			// Clears the pools, bullets and enemies before the scene jump.
			InfiniteObjectGenerator.instance.DestroyAllPool ();
			GlobalData.RemoveAllBullet ();
			GlobalData.EnemyHoming ();
			SceneLoad.Instance.StartJumpScene (newMapData [0].sceneName);
			// Clearing the delegate before subscribing makes ChangeMap the only callback when the
			// load triggers.
			SceneLoad.Instance.trigger = null;
			BuffManager.AddBuff (itemscript.itemdt, -1);
			SceneLoad.Instance.trigger += ChangeMap;
			Invoke ("DelayChangeTransState", 1f);
			return;
		} else {
			itemscript.gameObject.SetActive (false);
			// Self-targeted items buff the triggering player; all others are applied with -1.
			if (itemscript.itemdt.targetType == (int)ItemTargetType.Self) {
				BuffManager.AddBuff (itemscript.itemdt, playerID);
			} else {
				BuffManager.AddBuff (itemscript.itemdt, -1);
			}
		}
	}

	void DelayChangeTransState ()
	{
		PlayerManager.instance.isTriggerTrans = false;
	}

	/// <summary>
	/// Runs after the scene jump: it resets the player and camera, then builds a new map.
	/// </summary>
	public void ChangeMap ()
	{
		PlayerManager.instance.transform.localRotation = Quaternion.identity;
		PlayerManager.instance.camFollower.transform.localRotation = Quaternion.identity;
		PlayerManager.instance.transform.localPosition = Vector3.zero;
		// Read after the rotation reset, so movement follows the parent's forward axis.
		PlayerManager.instance.moveDirection = PlayerManager.instance.transform.forward;
		InfiniteObjectGenerator.instance.GeneratNewMap ();
	}
}
