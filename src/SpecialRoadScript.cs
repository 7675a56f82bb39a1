/*
 * Builds one tile of a generated track. The tile measures its mesh and loads its MapData. It turns
 * the data's direction code into exit vectors, takes pooled tiles and places them at those exits,
 * and fills itself with enemies, items and obstacles from formation tables. Linked tiles are kept
 * in nextRoads. DestroyThisRoad recycles a tile and, one second per step, the tiles after it that
 * the player has not entered. Order matters: InitAll resets the pose before placing, and
 * ResetRoadDirection must run after any rotation because the exits are read from the transform at
 * that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpecialRoadScript : MonoBehaviour
{
	/// <summary>
	/// World size: mesh bounds times local scale. A bounds depth of 10 at scale 2 gives roadSize_Z
	/// = 20.
	/// </summary>
	[HideInInspector] 	public float roadSize_X;
	[HideInInspector] 	public float roadSize_Y;
	[HideInInspector] 	public float roadSize_Z;

	[HideInInspector]	public MapData curMapData;
	/// <summary>
	/// Half the length along the travel axis. Adding two tiles' halves gives the distance between
	/// their centres.
	/// </summary>
	[HideInInspector]	public float curHalfDistance;

	private int mapType = -1;

	/// <summary>
	/// Points from this tile back to the tile that spawned it. It is removed from the exits before
	/// new tiles are generated.
	/// </summary>
	public Vector3 inDirection;
	//道路所有出路
	public List<Vector3> directions = new List<Vector3>();

	public Transform trapsParent;
	public Transform itemParent;

	//下一段道路
	public List<SpecialRoadScript> nextRoads = new List<SpecialRoadScript>();
	//当前道路的道具
	public List<ItemScript> curItemList = new List<ItemScript>();
	//当前道路障碍物列表
	public List<ObstacleBase> curObstacleList = new List<ObstacleBase>();

	//道路状态（Collider）
	public TriggerState triggerState;
	//当前道路可生成坐标系
	int pointDistance = 1;		//道具最小间距
	/// <summary>
	/// Number of spawn rows along Z, one every pointDistance units. A roadSize_Z of 20.4 gives 20.
	/// </summary>
	int posZNumb;

	public bool isUse;
	/// <summary>
	/// Only a first tile spawns its contents on enable. Other tiles get them from
	/// CreateDirectionRoads.
	/// </summary>
	public bool isFirst;

	//########################################################
	void Awake()
	{
		if (trapsParent == null) {
			trapsParent = this.transform.FindChild("Traps");
		}

		if (itemParent == null) {
			itemParent = this.transform.FindChild ("Items");
		}

		curItemList.Clear ();
		curObstacleList.Clear ();


		roadSize_X = gameObject.GetComponent<MeshFilter > ().mesh.bounds.size.x * gameObject.transform.localScale.x  ;
		roadSize_Y = gameObject.GetComponent<MeshFilter > ().mesh.bounds.size.y * gameObject.transform.localScale.y  ;
		roadSize_Z = gameObject.GetComponent<MeshFilter > ().mesh.bounds.size.z * gameObject.transform.localScale.z  ;

		// This is computed only here and in CreateItems, never in InitAll.
		posZNumb = Mathf.RoundToInt(roadSize_Z / pointDistance);

		InitRoadDirection ();

	}
	void OnEnable()
	{
		// CreateDirectionRoads activates non-first tiles before calling CreateItems itself, so
		// this guard keeps their contents from being spawned twice.
		if(isFirst)
			CreateItems();
	}
	void Start()
	{

	}
	void OnDisable()
	{

	}
	private void ClearCurItemList()
	{
		// Only items still flagged isUse are moved home and hidden. The list is emptied either
		// way.
		for(int i=0;i<curItemList.Count;i++)
		{
			if(curItemList[i].isUse)
			{
				curItemList[i].transform.localPosition = Vector3.zero;
				curItemList[i].gameObject.SetActive(false);
			}
		}

		curItemList.Clear();
	}

	public void InitAll()
	{
		if (trapsParent == null) {
			trapsParent = this.transform.FindChild ("Traps");
		}

		if (itemParent == null) {
			itemParent = this.transform.FindChild ("Items");
		}

		// The pose is zeroed, so the measurements below use scale one and the caller's rotation
		// starts from identity.
		this.transform.localPosition = Vector3.zero;
		this.transform.localRotation = Quaternion.identity;
		this.transform.localScale = Vector3.one;

		curItemList.Clear ();
		nextRoads.Clear ();
		triggerState = TriggerState.Null;

		roadSize_X = gameObject.GetComponent<MeshFilter > ().mesh.bounds.size.x * gameObject.transform.localScale.x  ;
		roadSize_Y = gameObject.GetComponent<MeshFilter > ().mesh.bounds.size.y * gameObject.transform.localScale.y  ;
		roadSize_Z = gameObject.GetComponent<MeshFilter > ().mesh.bounds.size.z * gameObject.transform.localScale.z  ;

		InitRoadDirection ();

	}
	/// <summary>
	/// 初始化地图的出口道路方向
	/// </summary>
	private void InitRoadDirection()
	{
		// In normal mode every tile reads the "sewer_01" data. Otherwise the lookup uses the
		// object's name with "(Clone)" stripped.
		string mapName = (GlobalData.s_playMode == GlobalData.Mode_Normal)? "sewer_01":gameObject.name.Replace ("(Clone)", string.Empty);
		curMapData =  DataBase.Instance.GetMapDataByName(mapName);

		// Straight tiles run along local Z, and curves are measured along X.
		if( curMapData.curveType ==(int)MapCurveEnum.Straight)
		{
			//转弯、弯道 的缩放值在Z方向
			curHalfDistance = roadSize_Z / 2;
		}
		else
			curHalfDistance = roadSize_X / 2 ;
		
		mapType = curMapData.mapType ;

		ResetRoadDirection();
	}

	/// <summary>
	/// 通过数据重置出口方向设置，
	/// </summary>
	public void ResetRoadDirection()
	{
		// Each decimal digit equal to 1 adds one exit, lowest digit first: back, forward, left,
		// right. Tracing 1011 gives 1 → -forward, 1 → forward, 0 → nothing, 1 → right. Digits
		// other than 1 add nothing.
		int curRoadDirection = curMapData.direction;
		directions.Clear();
		//4位有效数
		if(curRoadDirection%10 ==1)
		{
			directions.Add(-transform.forward);
		}
		curRoadDirection/=10;
		if(curRoadDirection%10 ==1)
		{
			directions.Add(transform.forward);
		}
		curRoadDirection/=10;
		if(curRoadDirection%10 ==1)
		{
			directions.Add(-transform.right);
		}
		curRoadDirection/=10;
		if(curRoadDirection%10 ==1)
		{
			directions.Add(transform.right);
		}
	}

	/// <summary>
	/// 去除当前已经经过的方向选项，下一步只能从剩下的方向中生成道路。
	/// </summary>
	void TrimPassedDirection ( Vector3 direc )
	{
		// Removes at most one entry, the last one matching by Unity's approximate Vector3 equality
		// on normalized vectors.
		int index = -1;

		if (IsContainDirection (direc)) {
			for (int i = 0; i < directions.Count; i++) {
				if (directions [i].normalized == direc.normalized) {
					index = i;
				}
			}
		}
		if (index != -1) {
			directions.RemoveAt (index);
		}
	}
	/// <summary>
	/// 是否可以往这个方向延伸
	/// </summary>
	public bool IsContainDirection(Vector3 vec)
	{
		for(int i = 0 ;i < directions.Count ;i ++)
		{
			if(directions[i].normalized == vec.normalized)
				return true;
		}

		return false;
	}

	/// <summary>
	/// 生成于下一条道路衔接的道路,并告诉上一条道路下一条道路的位置
	/// </summary>
	public void CreatNextRoads(int mpType)
	{
		//在以下方向中生成道路块
		TrimPassedDirection (inDirection);
		//随机挑选会进行道路生成等（针对Road）

		MapData[] maps =DataBase.Instance.GetMapDatasByMapType(mpType) ;
		// One new tile for each exit left after the trim.
		for (int i = 0; i < directions.Count; i++) {
			//随机生成一个匹配方向道路块
			CreateDirectionRoads(maps,directions[i]);
		}

	}
	//在某一个方向生成道路，并将此下一条路放置在道路末端
	public void CreateDirectionRoads(MapData[] mapdatas,Vector3 direc)
	{
		//第二次去除先前方向（Y轴旋转时发生错误）
		TrimPassedDirection (inDirection);

		SpecialRoadScript roadScript;
		//随机选择一张道路贴图
		MapData mapData ;
		// Normal mode always takes a pooled "sewer_01_1". Otherwise a random map of type 2 is
		// chosen and pooled by its name.
		if(GlobalData.s_playMode == GlobalData.Mode_Normal)
		{
			roadScript = GameManager.Instance.specialInfiniteObjectGenerator.GetNoUsedRoad("sewer_01_1");
		}
		else
		{
			MapData[] maps =DataBase.Instance.GetMapDatasByMapType(2) ;
			mapData= maps[Random.Range(0, maps.Length)];

			roadScript = GameManager.Instance.specialInfiniteObjectGenerator.GetNoUsedRoad(mapData.mapName);
		}


		// Puts the pooled tile back at the origin with identity rotation and recomputes its
		// half-length and exits before placement.
		roadScript.InitAll ();

		roadScript.gameObject.SetActive (true);

		// The new tile must have an exit pointing back at this one.
		Vector3 inDirec = -direc;
		roadScript.inDirection = -direc;
		//在某一方向生成道路
		if(roadScript.IsContainDirection (inDirec)	)
		{
			// Centres are one half-length apart on each side. For halves of 10 and 5 and a forward
			// direc, the tile sits 15 units ahead.
			roadScript.transform.localPosition = transform.localPosition + direc * (curHalfDistance + roadScript.curHalfDistance)  ;
		}else
		{
			//若方向不同，则需要调整方向。
			roadScript.transform.Rotate(0,90,0);
			// The exits are re-read after the 90-degree turn. If there is still no match, the tile
			// keeps the zeroed position set by InitAll.
			roadScript.ResetRoadDirection();

			bool isFind = roadScript.IsContainDirection (inDirec)	;
			if(isFind )
			{
				// After the turn the tiles overlap by 0.5 units.
				roadScript.transform.localPosition = transform.localPosition + direc * (curHalfDistance + roadScript.curHalfDistance -0.5f)  ;
			}

		}

		roadScript.ResetRoadDirection();

		// This link is what DestroyThisRoad uses later to recycle the chain.
		nextRoads.Add (roadScript);
		roadScript.isUse = true;

		//设置相关道具
		roadScript.CreateItems();

	}

	/// <summary>
	/// 开始根据地图编辑器创建道具
	/// </summary>
	public void CreateItems()
	{
		//转弯不创建
		if(curMapData.curveType == (int)MapCurveEnum.Middle_Curve)
			return ;
		
		// The difficulty only matters in the "Training" scene. "SpecialRank" always uses
		// difficulty 0, and any other scene spawns nothing.
		int difficulty = GameManager.Instance.specialInfiniteObjectGenerator.GetMapDiffculty ();
		FormationData[] formationData ;
		if(SceneManager.GetActiveScene ().name.Equals("Training"))
		{
			formationData = DataBase.Instance.GetFormationDatasByDiffculty(difficulty) ;
		}else if(SceneManager.GetActiveScene ().name.Equals("SpecialRank"))
		{
			formationData = DataBase.Instance.GetFormationDatasByDiffculty(0) ;
		}else
		{
			return;
		}

		// Re-measures if the row count is still zero before dividing by it below.
		if(posZNumb==0)
		{
			roadSize_Z = gameObject.GetComponent<MeshFilter > ().mesh.bounds.size.z * gameObject.transform.localScale.z  ;
			posZNumb = Mathf.RoundToInt(roadSize_Z / pointDistance);
		}
		// Integer division gives how many times the formation table repeats along the tile: 20
		// rows and 6 formations give 3. An empty table throws DivideByZeroException.
		int FMLength = (int)Mathf.Floor(posZNumb/ formationData.Length)  ;

		//一张图循环几次
		for(int time = 0 ; time <FMLength ;time++)
		{
			// Row Z is the formation index plus the table length times the repeat. Index 2, length
			// 6 and repeat 1 give z = 8.
			for (int i = formationData.Length - 1; i >= 0; i--)
			{
				for (int j = formationData [i].posInfo.Length - 1; j >= 0; j--)
				{
					// Enemies and obstacles stand at height 0, and items float at 1.5.
					if (formationData[i].posInfo[j].type == (int)CreateEnemyType.Enemy)
					{
						//怪兽的数据来自 服务器 解析出来的 enemyInfo表 和 怪物生成表
						//Enemy id，AiType，位置
						EnemyManager.Instance.AddEnemy(formationData[i].posInfo[j].id,formationData[i].posInfo[j].aiType,
							new Vector3((float) formationData[i].posInfo[j].xPos, 0,(float) (formationData[i].index + formationData.Length*time)), itemParent.gameObject,
						                               inDirection.normalized, false);
					}
					//道具
					else if (formationData[i].posInfo[j].type == (int)CreateEnemyType.Item)
					{
						//Item id，位置
						AddOneItem(formationData[i].posInfo[j].id,
							new Vector3((float) formationData[i].posInfo[j].xPos, 1.5f,(float) (formationData[i].index + formationData.Length*time)));
					}
					//障碍
					else if(formationData[i].posInfo[j].type == (int)CreateEnemyType.Obstacle)
					{
						Vector3 localPos = new Vector3((float) formationData[i].posInfo[j].xPos, 0,(float) (formationData[i].index + formationData.Length*time)) ;
						CreateObstacle(formationData[i].posInfo[j].id,itemParent ,localPos,inDirection.normalized);
					}
				}
			}
		}

	}
	//添加一个道具
	public ItemScript AddOneItem( int id , Vector3 Ps )
	{
		// Takes a pooled item for the model and configures it. It is then parented under
		// itemParent at the local position and recorded so the tile can recycle it later.
		ItemData itemData  = DataBase.Instance.GetItemDataByItemID(id) ;
		ItemScript itemScript = GameManager.Instance.specialInfiniteObjectGenerator.GetNoUsedItem(itemData.modelAssetsName) ;
		itemScript.SetItemByItemData(itemData);
		itemScript.Init();
		itemScript.transform.parent = itemParent  ;
		itemScript.transform.localPosition = Ps ;
		itemScript.transform.localScale = Vector3.one;
		itemScript.gameObject.SetActive(true);
		//记录当前道路的Item表
		curItemList.Add(itemScript);
		itemScript.isUse = true;

		return itemScript;
	}


	//根据障碍物的类型获得障碍物
	void CreateObstacle(int id, Transform trs,Vector3 pos,Vector3 direction)
	{
		// Picks the obstacle subclass from entry_type. Every branch pools, records and calls Born.
		// An unlisted type creates nothing.
		ObstacleData obstacleData = DataBase.Instance.GetObstacleDataByID(id) ;
		int entryType = obstacleData.entry_type;
		if(entryType==(int)ObstacleType.Cast)
		{
			Obstacle_Cast obstacle =  GameManager.Instance.specialInfiniteObjectGenerator.GetNoUsedObstacle ( obstacleData.modelName) as Obstacle_Cast;
			curObstacleList.Add(obstacle);
			obstacle.Born( obstacleData,trs,pos,direction );
		}else if(entryType==(int)ObstacleType.DropRock)
		{
			Obstacle_DropRock obstacle = GameManager.Instance.specialInfiniteObjectGenerator.GetNoUsedObstacle (obstacleData.modelName ) as Obstacle_DropRock;
			obstacle.Born( obstacleData,trs,pos,direction );
			curObstacleList.Add(obstacle);
		}else if(entryType==(int)ObstacleType.Fire)
		{
			Obstacle_Fire obstacle =  GameManager.Instance.specialInfiniteObjectGenerator.GetNoUsedObstacle (obstacleData.modelName ) as Obstacle_Fire;
			curObstacleList.Add(obstacle);
			obstacle.Born( obstacleData,trs,pos,direction );
		}else if(entryType==(int)ObstacleType.Barrier)
		{
			Obstacle_Barrier obstacle =  GameManager.Instance.specialInfiniteObjectGenerator.GetNoUsedObstacle ( obstacleData.modelName) as Obstacle_Barrier;
			curObstacleList.Add(obstacle);
			obstacle.Born( obstacleData,trs,pos,direction );
		}else if(entryType == (int)ObstacleType.Garden_Barrier)
		{
			Obstacle_GardenBarrier obstacle = GameManager.Instance.specialInfiniteObjectGenerator.GetNoUsedObstacle (obstacleData.modelName ) as Obstacle_GardenBarrier;
			curObstacleList.Add(obstacle);
			obstacle.Born( obstacleData,trs,pos,direction );
		}else if(entryType == (int)ObstacleType.Mushroom)
		{
			Obstacle_Mushroom obstacle = GameManager.Instance.specialInfiniteObjectGenerator.GetNoUsedObstacle (obstacleData.modelName ) as Obstacle_Mushroom;
			curObstacleList.Add(obstacle);
			obstacle.Born( obstacleData,trs,pos,direction );
		}else if(entryType == (int)ObstacleType.Can)
		{
			Obstacle_Can obstacle = GameManager.Instance.specialInfiniteObjectGenerator.GetNoUsedObstacle (obstacleData.modelName ) as Obstacle_Can;
			curObstacleList.Add(obstacle);
			obstacle.Born( obstacleData,trs,pos,direction );
		}else if(entryType == (int)ObstacleType.Barricade)
		{
			Obstacle_Barricade obstacle = GameManager.Instance.specialInfiniteObjectGenerator.GetNoUsedObstacle (obstacleData.modelName ) as Obstacle_Barricade;
			curObstacleList.Add(obstacle);
			obstacle.Born( obstacleData,trs,pos,direction );
		}
		else
		{

		}
	}
	//#########################################################################销毁


	/// <summary>
	/// 清除
	/// </summary>
	public void OnDestroy()
	{
		// Only empties the lists; nothing in them is hidden or reset here.
		nextRoads.Clear ();
		curItemList.Clear ();

		curObstacleList.Clear ();
	}
	public void DelayDestroy()
	{
		// DestroyThisRoad is called by name one second later.
		Invoke ("DestroyThisRoad", 1);
	}
	//销毁这段道路,并销毁它之前的道路
	public void DestroyThisRoad()
	{
		//销毁上一条道路
		List<int> destroyRoadIndexs = new List<int>();
		// Collects tiles that are in use and not in the Enter state. Walking backwards stores the
		// indices high to low, so the removals below do not shift later ones.
		if(nextRoads != null && nextRoads.Count >0)
		{
			for(int i = nextRoads.Count-1 ;i >=0 ;i--)
			{
				if(nextRoads[i].isUse && nextRoads[i].triggerState != TriggerState.Enter)
				{
					destroyRoadIndexs.Add(i);
				}
			}
		}

		//销毁旧Road
		for(int i = 0 ; i < destroyRoadIndexs.Count;i++)
		{
			// Each removed tile schedules its own DestroyThisRoad, so the chain recycles one step
			// per second.
			nextRoads[destroyRoadIndexs[i]].DelayDestroy() ;
			nextRoads.RemoveAt(destroyRoadIndexs[i]) ;
		}
		//回收道具
		ClearCurItemList();
		ClearCurObstacleList();
		//其他属性设置
		isUse = false ;
		triggerState = TriggerState.Null;

		// The tile is parked at the origin and hidden, with isUse false, ready for reuse.
		gameObject.transform.localPosition = Vector3.zero ;
		gameObject.SetActive(false);
	}

	public void ClearCurObstacleList()
	{
		for(int i=0;i<curObstacleList.Count;i++)
		{
			if(curObstacleList[i].isUse)
			{
				curObstacleList[i].transform.localPosition = Vector3.zero;
				curObstacleList[i].gameObject.SetActive(false);
				// Obstacles lose their isUse flag here, while ClearCurItemList leaves the items'
				// flag set.
				curObstacleList[i].isUse = false;
			}
		}

		curObstacleList.Clear();
	}

}
