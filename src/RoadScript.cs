/*
 * A pooled road segment that finds its own size from its mesh, looks up its MapData by prefab
 * name, and turns the digit flags in that data into world exit directions. For each exit it has
 * not come in through, it pulls a fitting segment from the generator's pool, rotates and positions
 * it against this one, and fills it with enemies, items and obstacles from formation data.
 * Segments are linked through previousRoad and nextRoads. Once a road ends up two steps behind, it
 * is recycled, together with the branches that were not entered, by hiding it and clearing its
 * isUse flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public class RoadScript : MonoBehaviour
{

	/// <summary>
	/// Mesh bounds multiplied by local scale, recomputed in Awake and InitAll.
	/// </summary>
	[HideInInspector]public float roadSize_X;
	[HideInInspector]public float roadSize_Y;
	[HideInInspector]public float roadSize_Z;
	private int mapType = -1;
	[HideInInspector]public MapData curMapData;
	/// <summary>
	/// Half of the road's length along the way it is entered: half of z for straight pieces and
	/// half of x otherwise. Adjacent pieces are placed this sum apart from each other.
	/// </summary>
	[HideInInspector]public float curHalfDistance;

	/// <summary>
	/// The exit of this road that faces back toward the road that spawned it. It is removed from
	/// directions so that nothing is generated backwards.
	/// </summary>
	public Vector3 inDirection;
	public RoadScript previousRoad;
	public List<RoadScript> nextRoads = new List<RoadScript> ();
	/// <summary>
	/// World-space exit vectors, snapped by RoundingDirection. They depend on the transform's
	/// rotation when ResetRoadDirection last ran.
	/// </summary>
	public List<Vector3> directions = new List<Vector3> ();
	public List<ItemScript> curItemList = new List<ItemScript>();
	public List<ObstacleBase> curObstacleList = new List<ObstacleBase>();
	public Transform trapsParent;
	public Transform itemParent;
	public TriggerState triggerState;
	public int mapIndex;
	/// <summary>
	/// The number of 1-unit slots along z, which is used to decide how many times the formations
	/// repeat. It is computed only in Awake.
	/// </summary>
	private int posZNumb;
	private int pointDistance = 1;
	/// <summary>
	/// Pool flag: the generator only hands out roads that have this set to false.
	/// </summary>
	public bool isUse;
	/// <summary>
	/// Makes DelayDestroy run only once per use; InitAll resets it.
	/// </summary>
	private bool isDestroy;

	public Transform Windmill;
	void Awake ()
	{
		if (trapsParent == null) {
			trapsParent = this.transform.FindChild ("Traps");
		} 
		if (itemParent == null) {
			itemParent =  this.transform.FindChild ("Items");
		} 
		curItemList.Clear ();
		curObstacleList.Clear ();
		// Sizes must be known before InitRoadDirection runs, because curHalfDistance is derived
		// from them.
		roadSize_X = this.gameObject.GetComponent<MeshFilter> ().mesh.bounds.size.x * this.gameObject.transform.localScale.x;
		roadSize_Y = this.gameObject.GetComponent<MeshFilter> ().mesh.bounds.size.y * this.gameObject.transform.localScale.y;
		roadSize_Z = this.gameObject.GetComponent<MeshFilter> ().mesh.bounds.size.z * this.gameObject.transform.localScale.z;
		posZNumb = Mathf.FloorToInt (roadSize_Z / pointDistance);
		InitRoadDirection ();
	}

	void OnEnable ()
	{
	}
	
	void Start ()
	{
	}

	void OnDisable ()
	{
	}

	void Update ()
	{
		//旋转风车
		if (Windmill)
		{
			// 20 × 15 gives 300 degrees per second about the windmill's local z axis.
			Windmill.Rotate(new Vector3(0,0,1) * 20 * 15 * Time.deltaTime);
		}

	}

	public void ClearCurItemList ()
	{
		for (int i = 0; i < curItemList.Count; i++) {
			// Resets each item and clears its isUse flag so the generator's pool can hand it out
			// again, then drops the list.
			curItemList [i].transform.localPosition = Vector3.zero;
			curItemList [i].gameObject.SetActive (false);
			curItemList [i].isUse = false;
		}
		curItemList.Clear ();
	}

	public void ClearCurObstacleList ()
	{
		for (int i = 0; i < curObstacleList.Count; i++) {
			curObstacleList [i].transform.localPosition = Vector3.zero;
			curObstacleList [i].gameObject.SetActive (false);
			curObstacleList [i].isUse = false;
		}
		curObstacleList.Clear ();
	}

	public void InitAll ()
	{
		if (trapsParent == null) {
			trapsParent = this.transform.FindChild ("Traps");
		} 
		if (itemParent == null) {
			itemParent =  this.transform.FindChild ("Items");
		} 
		// Resets the transform before measuring, so sizes use a scale of one and the exit
		// directions are first worked out at identity rotation.
		this.transform.localPosition = Vector3.zero;
		this.transform.localRotation = Quaternion.identity;
		this.transform.localScale = Vector3.one;

		curItemList.Clear ();
		isDestroy = false;
		isUse = true;
		nextRoads.Clear ();
		previousRoad = null;
		triggerState = TriggerState.Null;
		// Recomputed because the local scale was just reset to one.
		roadSize_X = this.gameObject.GetComponent<MeshFilter> ().mesh.bounds.size.x * this.gameObject.transform.localScale.x;
		roadSize_Y = this.gameObject.GetComponent<MeshFilter> ().mesh.bounds.size.y * this.gameObject.transform.localScale.y;
		roadSize_Z = this.gameObject.GetComponent<MeshFilter> ().mesh.bounds.size.z * this.gameObject.transform.localScale.z;
		InitRoadDirection ();
	}

    /// <summary>
    /// 初始化方向
    /// </summary>
	void InitRoadDirection ()
	{
		// Instantiated prefabs carry a "(Clone)" suffix, which must be stripped before the name
		// can be looked up in the map table.
		string curRoadName = this.gameObject.name.Replace ("(Clone)", string.Empty);
		curMapData = DataBase.Instance.GetMapDataByName (curRoadName);

		// Straight pieces are entered along their z length; other curve types use x.
		if (curMapData.curveType == (int)MapCurveEnum.Straight) {
			curHalfDistance = roadSize_Z / 2;
		} else {
			curHalfDistance = roadSize_X / 2;
		}

		mapType = curMapData.mapType;
		ResetRoadDirection ();
    }

    /// <summary>
    /// 重新计算方向
    /// </summary>
    public void ResetRoadDirection ()
	{
		// direction packs four exit flags as decimal digits, each of which must be exactly 1. The
		// ones digit is back, tens is forward, hundreds is left and thousands is right. For
		// example, 1011 yields back, forward and right, in that order.
		int curMapDirection = curMapData.direction;

		directions.Clear ();

		// Exits come from the current transform axes, so this method must be called again after
		// every rotation change.
		if (curMapDirection % 10 == 1) 
		{
			directions.Add (-MyMath.RoundingDirection (this.transform.forward));
		}

		curMapDirection = curMapDirection / 10;
		if (curMapDirection % 10 == 1) 
		{
			directions.Add (MyMath.RoundingDirection (this.transform.forward));
		}

		curMapDirection = curMapDirection / 10;

		if (curMapDirection % 10 == 1) 
		{
			directions.Add (-MyMath.RoundingDirection (this.transform.right));
		}

		curMapDirection = curMapDirection / 10;
		if (curMapDirection % 10 == 1)
		{
			directions.Add (MyMath.RoundingDirection (this.transform.right));
		}
	}

    /// <summary>
    /// 删除无效的节点
    /// </summary>
    /// <param name="direc"></param>
	void TrimPassedDirection (Vector3 direc)
	{
		// Removes at most one entry, the last one that matches, because later matches overwrite
		// removeIndex.
		int removeIndex = -1;

		if (IsContainDirection (direc)) {
			for (int i = 0; i < directions.Count; i++) 
			{
				// Compares normalized vectors with Unity's approximate equality, so (1, 0, 1)
				// matches any direction close to its normalized form.
				if (directions [i].normalized == direc.normalized)
				{
					removeIndex = i;
				}
			}
		}

		if (removeIndex != -1) {
			directions.RemoveAt (removeIndex);
		}
	}

	public bool IsContainDirection (Vector3 vec)
	{
		for (int i = 0; i < directions.Count; i++) {
			// Normalizing both sides lets unnormalized diagonal exits match unit inputs.
			if (directions [i].normalized == vec.normalized)
				return true;
		}
		return false;
	}
	
	public void CreatNextRoads (int mpType)
    {
        // Drops the entry side first, so pieces are generated only for the remaining onward exits.
        TrimPassedDirection(inDirection);
        MapData[] mapDatas = DataBase.Instance.GetMapDatasByMapType(mpType);
        for (int i = 0; i < directions.Count; i++)
        {
            CreateDirectionRoads(mapDatas, directions[i]);
        }

    }

    /// <summary>
    /// 创建方向道路
    /// </summary>
    /// <param name="mapdatas"></param>
    /// <param name="direc"></param>
    public void CreateDirectionRoads(MapData[] mapdatas, Vector3 direc)
    { 
        // The starting value is overwritten on the first draw.
        int index = 1;
        while (true)
        {
            index = Random.Range(0, mapdatas.Length);
            // A random draw is kept at once unless it is a Middle_Curve. A curve is kept only when
            // the generator allows curves and the threat value is below its maximum, and keeping
            // one starts the curve cooldown; otherwise the draw is repeated.
            if (mapdatas[index].curveType == (int)MapCurveEnum.Middle_Curve)
            {
                if (GameManager.Instance.infiniteObjectGenerator.canGeneratCurve) // 在出现限制期间，只出直道
                {
                    if (GlobalData.s_threat_value < GlobalData.s_threat_max_value) // 如果是弯道则需要判断是否超过威胁值
                    {
                        GameManager.Instance.infiniteObjectGenerator.StartCoolDown();
                        break;
                    }
                    else
                        continue;
                }
                else
                    continue;
            }
            break;
        }

        // Pulls an idle instance of the chosen prefab, which InitAll then resets to identity and
        // marks as in use.
        RoadScript nextTrans = GameManager.Instance.infiniteObjectGenerator.GetNoUsedRoad(mapdatas[index].mapName);
        nextTrans.InitAll();
        nextTrans.gameObject.SetActive(true);

        // The new piece must have an exit facing back toward this road.
        Vector3 prevTrans_Next_Vec = -direc;
        nextTrans.inDirection = -direc;
        // The first check uses the piece's exits at identity rotation.
        if (nextTrans.IsContainDirection(prevTrans_Next_Vec))
        {
            // Places the pieces back to back: for example, direc set to right puts the new centre
            // (curHalfDistance + nextTrans.curHalfDistance) to the right of this one.
            nextTrans.transform.localPosition = this.transform.localPosition + direc * (curHalfDistance + nextTrans.curHalfDistance);
            // Yaw from forward to direc; right gives 90 and left gives 270. The value is truncated
            // to an int.
            int tmp_angle = (int)MyMath.Angle_360(Vector3.forward, direc);
            nextTrans.transform.rotation = Quaternion.Euler(0, tmp_angle, 0);
        }
        else
        {
            // If no exit faces back at identity rotation, the piece is retried turned 90 degrees.
            // If that also fails, it keeps this rotation and the zero position set by InitAll.
            nextTrans.transform.rotation = Quaternion.Euler(0, 90, 0);

            nextTrans.ResetRoadDirection();

            bool condition = nextTrans.IsContainDirection(prevTrans_Next_Vec);
            if (condition)
            {
                nextTrans.transform.localPosition = this.transform.localPosition + direc * (curHalfDistance + nextTrans.curHalfDistance);

                int tmp_angle = (int)MyMath.Angle_360(Vector3.forward, direc);
                nextTrans.transform.rotation = Quaternion.Euler(0, tmp_angle, 0);
            }
        }

        // Recomputes the exits for the final rotation, then removes the one facing this road.
        nextTrans.ResetRoadDirection();
        nextRoads.Add(nextTrans);
        nextTrans.TrimPassedDirection(nextTrans.inDirection);
        nextTrans.CreateItems();

        // The back link is set last, and DestroyRoad follows these links to recycle roads two
        // steps behind.
        nextTrans.previousRoad = this;
    }
    /// <summary>
    /// Boss出现
    /// </summary>
    public void CreateBoss ()
	{
		// Runs as a coroutine so that the check happens after a speed-dependent delay.
		StartCoroutine (DelayAddBoss ());
	}
    /// <summary>
    /// 是否出现Boss
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayAddBoss ()
	{
        // Faster runs wait only half a second before the boss check.
        if (GameAttribute.gameAttribute.currentSpeed > 20)
        {
            yield return new WaitForSeconds(.5f);
        }
        else
        {
            yield return new WaitForSeconds(1);
        }

        // Middle curves never get a boss.
        if (curMapData.curveType == (int)MapCurveEnum.Middle_Curve) {
            yield break;
        }

        if (GlobalData.BossIsAppear ()) {
            Vector3 pos = new Vector3 (0, 0, 50);
            // Picks one of three boss ids at random; 39003 is the only one spawned with the final
            // flag set to true.
            int[] bossType = new int[]{39001,39002,39003};
            int index = MyRand.GetRandom(0,bossType.Length);
            int bossIndex = bossType[index];
            if (bossIndex == 39003) {
                BossManager.AddBossModel (bossIndex, pos, inDirection.normalized, this.itemParent, true);
            } else {
                BossManager.AddBossModel (bossIndex, pos, inDirection.normalized, this.itemParent, false);
            }
        }
	}

    /// <summary>
    /// 创建方块、障碍物
    /// </summary>
	void CreateItems ()
	{
		// Middle curves get only one scene-specific obstacle at their centre, facing a random
		// exit, and no formation content.
		if (curMapData.curveType == (int)MapCurveEnum.Middle_Curve) {
			int r = Random.Range (0, directions.Count);
			if(SceneManager.GetActiveScene().name.Equals("Running")) {
				CreateObstacle (70004, this.itemParent, Vector3.zero ,directions [r]);
			}else if(SceneManager.GetActiveScene().name.Equals("RunningGarden")) {
				CreateObstacle (70005, this.itemParent, Vector3.zero ,directions [r]);
			}
			return;
		}
		int diffculty = 0;
		// During the fighting step of the tutorial, difficulty is requested with argument 2
		// instead of 0.
		if (NoviceGuide.Instance.IsTeach () && NoviceGuide.Instance.GetBigTeachIndex () == TeachStepType.TEACH_FIGHTING) {
			diffculty = InfiniteObjectGenerator.instance.GetMapDiffculty (2);
		} else {
			diffculty = InfiniteObjectGenerator.instance.GetMapDiffculty (0);
		}

		FormationData[] formationArray = DataBase.Instance.GetFormationDatasByDiffculty (diffculty);

		// Both operands are ints, so the division already truncates: 30 slots and 4 formations
		// give 7 repeats.
		int repeatTimes = Mathf.FloorToInt (posZNumb / formationArray.Length);

		Vector3 pos = Vector3.zero;
		for (int r = 0; r < repeatTimes; r++) {
			for (int i = formationArray.Length - 1; i >= 0; i--) {
				//遍历组合里的数据
				for (int j = (formationArray [i].posInfo.Length - 1); j >= 0; j--) {
					pos.x = formationArray [i].posInfo [j].xPos;
					pos.y = 0;
					// Each repeat shifts the formation rows by the formation count along z; in
					// that example, row index 1 on repeat 2 lands at z = 1 + 8 = 9.
					pos.z = formationArray [i].index + (formationArray.Length * r);
					if (formationArray [i].posInfo [j].type == (int)CreateEnemyType.Enemy) {
						EnemyManager.Instance.AddEnemy (formationArray [i].posInfo [j].id, formationArray [i].posInfo [j].aiType, pos, this.itemParent.gameObject, inDirection.normalized,false);
					} else if (formationArray [i].posInfo [j].type == (int)CreateEnemyType.Item) {
						// Items are raised to y 1. Because pos is reused, y is set back to 0 at
						// the start of each entry; entry types other than the three handled are
						// ignored.
						pos.y = 1;
						AddOneItem (formationArray [i].posInfo [j].id, pos);
					} else if (formationArray [i].posInfo [j].type == (int)CreateEnemyType.Obstacle) {
						CreateObstacle (formationArray [i].posInfo [j].id, this.itemParent, pos ,inDirection.normalized);
					}
				}
			}
		}
	}

	/// <summary>
	/// Takes an item from the pool, configures it from the item table and parents it under
	/// itemParent at the local position pos.
	/// </summary>
	public ItemScript AddOneItem (int id, Vector3 pos)
	{
		ItemData itemData = DataBase.Instance.GetItemDataByItemID (id);
		ItemScript item = GameManager.Instance.infiniteObjectGenerator.GetNoUsedItem (itemData.modelAssetsName);
		item.SetItemByItemData (itemData);
		item.Init ();
		item.transform.parent = this.itemParent;
		item.transform.localPosition = pos;
		string itemName = item.gameObject.name.Replace ("(Clone)", string.Empty);
		// These four models are shown at 70% scale, and all others at full scale.
		if (itemName == "mx_dj_A" || itemName == "mx_dj_L" || itemName == "mx_dj_R" || itemName == "mx_dj_V") {
			item.transform.localScale = Vector3.one * 0.7f;
		} else {
			item.transform.localScale = Vector3.one;
		}
		item.gameObject.SetActive (true);
		// Tracking the item here is what lets ClearCurItemList return it to the pool later.
		curItemList.Add (item);
		item.isUse = true;
		return item;
	}

	/// <summary>
	/// Only drops references; pooled objects are not deactivated here.
	/// </summary>
	public void OnDestroy ()
	{
		nextRoads.Clear ();
		curItemList.Clear ();
		curObstacleList.Clear ();
	}

	/// <summary>
	/// Returns this road's own items and obstacles to the pool, then recycles the road two steps
	/// back.
	/// </summary>
	public void DelayDestroy ()
	{
		if (isDestroy)
			return;
		
		isDestroy = true;
		ClearCurItemList ();
		ClearCurObstacleList ();
		DestroyRoad ();
	}

	public void DestroyRoad ()
	{
		// Needs two steps of history: the road that is recycled is the grandparent, not the
		// parent.
		if (this.previousRoad && this.previousRoad.previousRoad) {
			RoadScript tmp = previousRoad.previousRoad;
			tmp.triggerState = TriggerState.Exit;
			// Branches of the grandparent that are in use but were never entered are the roads the
			// player did not take, and they are torn down recursively.
			List<int> rmIndex = new List<int> ();
			if (tmp.nextRoads != null && tmp.nextRoads.Count > 0)
			{
				for (int i = tmp.nextRoads.Count - 1; i >=0 ; i--) 
				{
					if (tmp.nextRoads [i].isUse && tmp.nextRoads [i].triggerState != TriggerState.Enter) {
						rmIndex.Add (i);
					}
				}
			}	

			// The indexes were collected in descending order, so each RemoveAt leaves the indexes
			// still pending unchanged.
			if (rmIndex.Count > 0) {
				for (int i = 0; i < rmIndex.Count; i++) {
					tmp.nextRoads [rmIndex [i]].DestroyThisRoad ();
					tmp.nextRoads.RemoveAt (rmIndex [i]);
				}
			}

			// DestroyOne only resets state and hides the road; its item and obstacle lists are not
			// cleared.
			tmp.DestroyOne ();
		}
	}

	/// <summary>
	/// Returns the road to the pool by clearing its trigger state, resetting its transform,
	/// deactivating it and clearing isUse.
	/// </summary>
	public void DestroyOne ()
	{
		triggerState = TriggerState.Null;
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gameObject.transform.localRotation = Quaternion.identity;
		this.gameObject.SetActive (false);
		isUse = false;
	}

	/// <summary>
	/// Recursively recycles this road and every in-use branch below it that has not been entered,
	/// clearing items and obstacles on the way.
	/// </summary>
	public void DestroyThisRoad ()
	{
		triggerState = TriggerState.Exit;
		List<int> rmIndex = new List<int> ();
		if (this.nextRoads != null && nextRoads.Count > 0)
		{
			for (int i = nextRoads.Count - 1; i >=0 ; i--) 
			{
				if (this.nextRoads [i].isUse && nextRoads [i].triggerState != TriggerState.Enter) {
					rmIndex.Add (i);
				}
			}
		}	
		// The same descending-index removal as in DestroyRoad.
		if (rmIndex.Count > 0) {
			for (int i = 0; i < rmIndex.Count; i++) {
				nextRoads [rmIndex [i]].DestroyThisRoad ();
				nextRoads.RemoveAt (rmIndex [i]);
			}
		}
		ClearCurItemList ();
		ClearCurObstacleList ();
		triggerState = TriggerState.Null;
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gameObject.transform.localRotation = Quaternion.identity;
		this.gameObject.SetActive (false);
		isUse = false;
	}

	/// <summary>
	/// Chooses the obstacle subclass from entry_type, takes a pooled instance by model name,
	/// records it for ClearCurObstacleList, and lets Born place it under trs at pos facing
	/// direction. Unknown types create nothing.
	/// </summary>
	public void CreateObstacle (int id, Transform trs, Vector3 pos ,Vector3 direction)
	{
		ObstacleData obsData = DataBase.Instance.GetObstacleDataByID (id);
		if (obsData.entry_type == (int)ObstacleType.Cast) {
			Obstacle_Cast obstacle = GameManager.Instance.infiniteObjectGenerator.GetNoUsedObstacle (obsData.modelName) as Obstacle_Cast;
			this.curObstacleList.Add (obstacle);
			obstacle.Born(obsData, trs, pos,direction);
		} else if (obsData.entry_type == (int)ObstacleType.DropRock) {
			Obstacle_DropRock obstacle = GameManager.Instance.infiniteObjectGenerator.GetNoUsedObstacle (obsData.modelName) as Obstacle_DropRock;
			obstacle.Born (obsData, trs, pos,direction);
			this.curObstacleList.Add (obstacle);
		} else if (obsData.entry_type == (int)ObstacleType.Fire) {
			Obstacle_Fire obstacle = GameManager.Instance.infiniteObjectGenerator.GetNoUsedObstacle (obsData.modelName) as Obstacle_Fire;
			this.curObstacleList.Add(obstacle);
			obstacle.Born (obsData, trs, pos,direction);
		} else if (obsData.entry_type == (int)ObstacleType.Barrier) {
			Obstacle_Barrier obstacle = GameManager.Instance.infiniteObjectGenerator.GetNoUsedObstacle (obsData.modelName) as Obstacle_Barrier;
			this.curObstacleList.Add(obstacle);
			obstacle.Born (obsData, trs, pos,direction);
		} else if (obsData.entry_type == (int)ObstacleType.Garden_Barrier) {
			Obstacle_GardenBarrier obstacle = GameManager.Instance.infiniteObjectGenerator.GetNoUsedObstacle (obsData.modelName) as Obstacle_GardenBarrier;
			this.curObstacleList.Add(obstacle);
			obstacle.Born (obsData, trs, pos,direction);
		} else if (obsData.entry_type == (int)ObstacleType.Mushroom) {
			Obstacle_Mushroom obstacle = GameManager.Instance.infiniteObjectGenerator.GetNoUsedObstacle (obsData.modelName) as Obstacle_Mushroom;
			this.curObstacleList.Add (obstacle);
			obstacle.Born (obsData, trs, pos, direction);
		} else if (obsData.entry_type == (int)ObstacleType.Can) {
			Obstacle_Can obstacle = GameManager.Instance.infiniteObjectGenerator.GetNoUsedObstacle (obsData.modelName) as Obstacle_Can;
			this.curObstacleList.Add (obstacle);
			obstacle.Born (obsData, trs, pos, direction);
		}else if (obsData.entry_type == (int)ObstacleType.Barricade) {
			Obstacle_Barricade obstacle = GameManager.Instance.infiniteObjectGenerator.GetNoUsedObstacle (obsData.modelName) as Obstacle_Barricade;
			this.curObstacleList.Add (obstacle);
			obstacle.Born (obsData, trs, pos, direction);
		}else{
		}
	}
}
