/*
 * Builds and recycles the endless track. GeneratNewMap places the first road of the current map
 * type, and GeneratMap keeps requesting successors ahead of a given road. Three name-keyed pools
 * hand out roads, items and obstacles, loading a prefab from Resources only when no unused entry
 * exists. A repeating timer sets canGeneratCurve after a cooldown. Picking up a type 7 item
 * chooses another map type, starts a scene jump and queues DestroyAllPool then ChangeMap, so the
 * old pools are emptied before the new first road is built. Difficulty values are read one at a
 * time from a randomly drawn table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 无尽游戏场景物件生成工具
/// </summary>
public class InfiniteObjectGenerator : MonoBehaviour
{
    /// <summary>
    /// The single live generator; Awake destroys any second copy.
    /// </summary>
    public static InfiniteObjectGenerator instance;
    public Transform roadsParent;  //路面父物体
    public RoadScript currentRoad;  //当前路段

    private int cdSeconds = 40;  //生成两端转弯场景的冷却时间(单位/秒)
    private int currentSeconds;  //当前冷却倒计时
    private int timerID = -1;    //场景生成时间控制器ID
    public Transform itemsPoolParent; //物件池父物体
    public Transform obstaclePoolParent; //障碍物池父物体

    public bool canGeneratCurve;  //可以生成转弯(弯道)场景
    /// <summary>
    /// Map type of the road last passed to GeneratMap or chosen by a teleport; GeneratNewMap treats
    /// 0 as 1.
    /// </summary>
    public int curMapType;

    public RoadScript[] teachRoads;
    public RoadScript firstRoad;

    //对象池
    public Dictionary<string, List<RoadScript>> RoadsPool = new Dictionary<string, List<RoadScript>>();
    public Dictionary<string, List<ItemScript>> ItemsPool = new Dictionary<string, List<ItemScript>>();
    public Dictionary<string, List<ObstacleBase>> ObstaclePool = new Dictionary<string, List<ObstacleBase>>();

    /// <summary>
    /// -1 means no table has been drawn yet; GetMapDiffculty advances it from 0 to 9.
    /// </summary>
    private int diffcultIndex = -1;
    /// <summary>
    /// Grows by one for each newly instantiated road, so every pooled road gets a distinct mapIndex
    /// starting at 1.
    /// </summary>
    private int mapindex = 1;
    private MapDifficultData mapDifficulty; 

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // The duplicate returns at once, so it neither clears pools nor starts a second
            // cooldown timer.
            DestroyImmediate(gameObject);
            return;
        }

        DestroyTeachMap();

        RoadsPool.Clear();
        ItemsPool.Clear();
        GameManager.Instance.InitMapObject(this);
        StartCoolDown();
    }

    public void DestroyTeachMap()
    {
        // Only during the fighting tutorial step is the regular first road hidden and the teaching
        // roads shown instead.
        if (NoviceGuide.Instance.GetBigTeachIndex() == TeachStepType.TEACH_FIGHTING)
        {
            firstRoad.gameObject.SetActive(false);
            for (int i = 0; i < teachRoads.Length; i++)
            {
                teachRoads[i].gameObject.SetActive(true);
            }
        }
    }



    #region 生成新场景

    public void GeneratNewMap()
    {
        if (curMapType == 0)
            curMapType = 1;
        MapData[] dt = DataBase.Instance.GetMapDatasByMapType(curMapType);
        // Only the first MapData of the type is used for the opening road.
        GameObject roadObj = Resources.Load<GameObject>("RoadsPrefab/" + dt[0].mapName);  //获取要生成的路面
        GameObject road = Instantiate(roadObj);  //新生成路面

        //路面的初始化
        road.transform.localScale = Vector3.one;
        RoadScript roadscript = road.transform.GetComponent<RoadScript>();
        roadscript.InitAll();
        roadscript.transform.parent = roadsParent;

        //初始化生成朝向
        roadscript.transform.localPosition = new Vector3(0, 0, -40);
        roadscript.inDirection = new Vector3(0, 0, -1);
        roadscript.gameObject.SetActive(true);
        firstRoad = roadscript;


    }

    //生成后续场景
	public void GeneratMap(RoadScript curRoad)
	{
        // Recurses into branches that already have successors or whose map type is 2, and asks
        // every other child to create its own successors. A road with no children first creates
        // them and then gives each new child its successors, so a bare road gets two generations
        // requested below it. A type-2 child without successors reaches that else branch in the
        // recursive call.
        curMapType = curRoad.curMapData.mapType;
        if (curRoad.nextRoads != null && curRoad.nextRoads.Count > 0)
        {
                for (int k = 0; k < curRoad.nextRoads.Count; k++)
                {
                    if ((curRoad.nextRoads[k].nextRoads != null && curRoad.nextRoads[k].nextRoads.Count > 0) 
                        || curRoad.nextRoads[k].curMapData.mapType == 2)
                    {
                        GeneratMap(curRoad.nextRoads[k]);
                    }
                    else
                    {
                        curRoad.nextRoads[k].CreatNextRoads(curRoad.nextRoads[k].curMapData.mapType);                     
                    }
                }
        }
        else
        {         
            curRoad.CreatNextRoads(curRoad.curMapData.mapType);
            for (int k = 0; k < curRoad.nextRoads.Count; k++)
            {
                curRoad.nextRoads[k].CreatNextRoads(curRoad.nextRoads[k].curMapData.mapType);
            }
        }
    }
    #endregion

    #region 对象池
    //从对象池获取没有使用的路段对象
    public RoadScript GetNoUsedRoad(string roadName)
    {
        RoadScript newRoad = null;
        if (RoadsPool.ContainsKey(roadName))
        {
            List<RoadScript> roadsList = RoadsPool[roadName];
   
            for (int i = 0; i < roadsList.Count; i++)
            {
                if (roadsList[i] != null && !roadsList[i].isUse)  //遍历查找
                {
                    newRoad = roadsList[i];
                    break;
                }
            }
            // isUse is not set here, so until the caller marks the road used, a later request for
            // the same name returns the same object.
            if (newRoad == null)  //生成新的
            {
                GameObject roadObj = Resources.Load<GameObject>("RoadsPrefab/" + roadName);  //获取要生成的路面
                GameObject road = Instantiate(roadObj);
                road.transform.parent = roadsParent;
                road.transform.localPosition = Vector3.zero;
                road.transform.localScale = Vector3.one;
                RoadScript rs = road.transform.GetComponent<RoadScript>();
                // Only new instances get a mapIndex; a reused road keeps the index it was created
                // with.
                rs.mapIndex = mapindex;
                mapindex++;
                RoadsPool[roadName].Add(rs);
                newRoad = rs;
            }
        }
        else
        {
            RoadsPool.Add(roadName, new List<RoadScript>());
            GameObject roadObj = Resources.Load<GameObject>("RoadsPrefab/" + roadName);  //获取要生成的路面
            GameObject road = Instantiate(roadObj);
            road.transform.parent = roadsParent;
            road.transform.localPosition = Vector3.zero;
            road.transform.localScale = Vector3.one;
            RoadScript rs = road.transform.GetComponent<RoadScript>();
            rs.mapIndex =  mapindex;
            mapindex++;
            RoadsPool[roadName].Add(rs);
            newRoad = rs;
        }
        return newRoad;
    }
    //从对象池查找没有使用的物件对象
    public ItemScript GetNoUsedItem(string itemName)
    {
        ItemScript newItem = null;
        if (ItemsPool.ContainsKey(itemName))
        {
            List<ItemScript> itemsList = ItemsPool[itemName];

            for (int i = 0; i < itemsList.Count; i++)
            {
                if (itemsList[i] != null && !itemsList[i].isUse)  //遍历查找
                {
                    newItem = itemsList[i];
                    break;
                }
            }
            if (newItem == null)  //生成新的
            {
                GameObject itemObj = Resources.Load<GameObject>("RoadsPrefab/" + itemName);  //获取要生成的物件
                GameObject item = Instantiate(itemObj);
                item.transform.parent = itemsPoolParent;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                ItemScript it_obj = item.transform.GetComponent<ItemScript>();
                ItemsPool[itemName].Add(it_obj);
                newItem = it_obj;
            }
        }
        else
        {
            ItemsPool.Add(itemName, new List<ItemScript>());
            GameObject itemObj = Resources.Load<GameObject>("RoadsPrefab/" + itemName);  //获取要生成的物件
            GameObject item = Instantiate(itemObj);
            item.transform.parent = itemsPoolParent;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            ItemScript it_obj = item.transform.GetComponent<ItemScript>();
            ItemsPool[itemName].Add(it_obj);
            newItem = it_obj;
        }
        return newItem;
    }

    //从对象池查找没有使用的障碍物
    public ObstacleBase GetNoUsedObstacle(string obstacleName)
    {
        ObstacleBase newObstacle = null;
        if (ObstaclePool.ContainsKey(obstacleName))
        {
            List<ObstacleBase> obstacleList = ObstaclePool[obstacleName];

            for (int i = 0; i < obstacleList.Count; i++)
            {
                if (obstacleList[i] != null && !obstacleList[i].isUse)  //遍历查找
                {
                    newObstacle = obstacleList[i];
                    break;
                }
            }
            if (newObstacle == null)  //生成新的
            {
                GameObject obstaclePrefab = Resources.Load<GameObject>("RoadsPrefab/" + obstacleName);  //获取要生成的障碍物
                GameObject obstacle = Instantiate(obstaclePrefab);
                obstacle.transform.parent = obstaclePoolParent;
                obstacle.transform.localPosition = Vector3.zero;
                obstacle.transform.localScale = Vector3.one;
                ObstacleBase obj = obstacle.transform.GetComponent<ObstacleBase>();
                ObstaclePool[obstacleName].Add(obj);
                newObstacle = obj;
            }
        }
        else
        {
            ObstaclePool.Add(obstacleName, new List<ObstacleBase>());
            GameObject obstaclePrefab = Resources.Load<GameObject>("RoadsPrefab/" + obstacleName);  //获取要生成的障碍物
            GameObject obstacle = Instantiate(obstaclePrefab);
            obstacle.transform.parent = obstaclePoolParent;
            obstacle.transform.localPosition = Vector3.zero;
            obstacle.transform.localScale = Vector3.one;
            ObstacleBase obj = obstacle.transform.GetComponent<ObstacleBase>();
            ObstaclePool[obstacleName].Add(obj);
            newObstacle = obj;
        }
        return newObstacle;
    }
    #endregion

    #region 生成转弯场景冷却
    private void OnDisable()
    {
    }

    //开始冷却计算
    public void StartCoolDown()
    {
        canGeneratCurve = false;
        currentSeconds = 0;
        // CoolDown is registered as a repeating event with interval argument 1; its ID is kept so
        // CoolDown can remove it.
        timerID = TimerManager.CreateTimerEvent(CoolDown, 1, true);
    }
    //冷却计算
    private void CoolDown()
    {
        // With cdSeconds at 40, the 40th tick sets canGeneratCurve, removes the timer and resets
        // the counters; the flag stays true until StartCoolDown runs again.
        currentSeconds++;
        if (currentSeconds >= cdSeconds)
        {
            canGeneratCurve = true;

            if (timerID != -1)
            {
                TimerManager.RemoveTimerEvent(timerID);
            }
            currentSeconds = 0;

            timerID = -1;
        }
    }
    #endregion

    #region 道具和障碍物生成控制

    public int GetMapDiffculty(int type = 0)
    {
        // A new table is drawn on the first call and after index 9 has been returned. For example,
        // calls 1 to 10 return difficultArray[0] to [9] of one random table, and call 11 draws
        // another and returns its [0]; type only matters on a drawing call.
        if(diffcultIndex == -1 || diffcultIndex == 9)
        {
            diffcultIndex = -1;
            MapDifficultData[] md = DataBase.Instance.GetMapDifficultyByType(type);
            // Integer Random.Range excludes the upper bound, so every entry of md can be picked.
            int index = Random.Range(0, md.Length);
            mapDifficulty = DataBase.Instance.GetMapDifficultyByIndex(md[index].index);
        }
        diffcultIndex += 1;
        return mapDifficulty.difficultArray[diffcultIndex];
    }
    #endregion

    public void CreateBossTrans(Vector3 BossPos)
    {
        Pad_BossUI.Instance.ReturnFindBoss();
        GlobalData.EnemyHoming();
        GlobalData.RemoveAllBullet();
        GlobalData.ChangeRoleState();
        ItemData[] transItems = DataBase.Instance.GetItemsDataByItemType(7);

        // Every type 7 item except one picked at random is placed in a row at the boss's Z and
        // height 3.5. With four such items, one is skipped and the others sit at x -4.5, 0 and
        // 4.5.
        int skipIndex = Random.Range(0, transItems.Length);
        int placed = 0;
        for (int i = 0; i < transItems.Length; i++)
        {
            if (i != skipIndex)
            {
                ItemScript item = currentRoad.AddOneItem(transItems[i].itemID, new Vector3(-4.5f + 4.5f * placed, 3.5f, BossPos.z));
                placed++;
                // Self-rotation is turned off so the item keeps the player's facing set next, then
                // it scales in.
                item.isRotateSelf = false;
                item.transform.rotation = PlayerManager.instance.transform.rotation;
                item.TweenScale();
            }
        }      
    }

    /// <summary>
    /// Destroys every pooled road, item and obstacle, skipping destroyed entries, and empties the
    /// dictionaries. It then destroys whatever is still under roadsParent, such as the first road
    /// from GeneratNewMap, which never enters RoadsPool.
    /// </summary>
    public void DestroyAllPool()
    {
        foreach (KeyValuePair<string, List<RoadScript>> item in RoadsPool)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                if (item.Value[i])
                {
                    Destroy(item.Value[i].gameObject);
                }
            }
        }

        foreach (KeyValuePair<string, List<ItemScript>> item in ItemsPool)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                if (item.Value[i])
                {
                    Destroy(item.Value[i].gameObject);
                }
            }
        }

        foreach (KeyValuePair<string, List<ObstacleBase>> item in ObstaclePool)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                if (item.Value[i])
                {
                    Destroy(item.Value[i].gameObject);
                }
            }
        }
        RoadsPool.Clear();
        ItemsPool.Clear();
        ObstaclePool.Clear();
        if (roadsParent.childCount > 0)
        {
            // Children are gathered before any Destroy call, so the second loop reads a fixed
            // list.
            List<GameObject> childs = new List<GameObject>();
            for (int i = 0; i < roadsParent.childCount; i++)
            {
                childs.Add(roadsParent.GetChild(i).gameObject);
            }
            for (int i = 0; i < childs.Count; i++)
            {
                Destroy(childs[i]);
            }
        }
    }

    private void OnEnable()
    {
        // Picks one of two background tracks each time the generator is enabled.
        if (MyRand.GetRandom(50))
        {
            AudioManager.Instance.BGMPlay("music_maoxiandao1");
        }
        else
        {
            AudioManager.Instance.BGMPlay("music_maoxiandao2");
        }
    }

    public void Start()
    {
    }

    /// <summary>
    /// 触发道具
    /// </summary>
    /// <param name="itemscript"></param>
    public void TriggeredItem(ItemScript itemscript, int playerID)
    {
        if (itemscript.itemdt.itemType == 7)  //传送道具
        {
            // isTriggerTrans blocks a second teleport until DelayChangeTransState clears it one
            // second later.
            if (PlayerManager.instance.isTriggerTrans)
                return;
            PlayerManager.instance.isTriggerTrans = true;

            int mapType =0;
            // Random.Range(1, 4) yields 1, 2 or 3, and both 2 and the current type are rejected.
            // From type 1 the loop ends on 3, from type 3 on 1, and from any other type on either.
            while (true)
            {
                mapType = Random.Range(1, 4);
                if (mapType != instance.curMapType && mapType!=2) break;
            }

            instance.curMapType = mapType;

            MapData[] data = DataBase.Instance.GetMapDatasByMapType(mapType);

            GlobalData.RemoveAllBullet();
            GlobalData.EnemyHoming();

            SceneLoad.Instance.StartJumpScene(data[0].sceneName);
            SceneLoad.Instance.trigger = null;  //重置

            // Teleport buffs pass -1 as the player ID, like untargeted items below.
            BuffManager.AddBuff(itemscript.itemdt, -1);

            // Multicast delegates run in subscription order, so the pools are destroyed before
            // ChangeMap builds the new first road. Clearing the trigger first keeps handlers from
            // an earlier teleport from running again.
            SceneLoad.Instance.trigger += new SceneLoad.EventHandler(instance.DestroyAllPool);
            SceneLoad.Instance.trigger += new SceneLoad.EventHandler(ChangeMap);
            Invoke("DelayChangeTransState", 1);

        }
        else
        {
            // Ordinary items are hidden at once. targetType 1 applies the buff to the triggering
            // player; any other value passes -1.
            itemscript.gameObject.SetActive(false);
            if (itemscript.itemdt.targetType == (int)ItemTargetType.Self)
            {
                BuffManager.AddBuff(itemscript.itemdt, playerID);
            }
            else
            {
                BuffManager.AddBuff(itemscript.itemdt, -1);
            }
        }


    }

    void DelayChangeTransState()
    {
        PlayerManager.instance.isTriggerTrans = false;
    }

    public void ChangeMap()
    {
        // Puts the player back at the origin with no rotation and realigns moveDirection with its
        // forward before building the first road of the curMapType chosen in TriggeredItem.
        PlayerManager.instance.transform.localRotation = Quaternion.identity;
        PlayerManager.instance.camFollower.transform.localRotation = Quaternion.identity;
        PlayerManager.instance.transform.localPosition = Vector3.zero;
        PlayerManager.instance.moveDirection = PlayerManager.instance.transform.forward;
        instance.GeneratNewMap();
    }

    /// <summary>
    /// Reapplies stored lightmaps on every pooled road. Each entry must be non-null and carry a
    /// PrefabLightmapData component, since neither is checked.
    /// </summary>
    public void ResetLightingMaps()
    {

        foreach (KeyValuePair<string, List<RoadScript>> item in RoadsPool)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                item.Value[i].GetComponent<PrefabLightmapData>().ApplyLightmaps();
            }
        }
    }
}
