/*
 * Loads every game configuration table once, when the component wakes, and then answers lookups
 * and gameplay formulas from the parsed rows. Awake publishes the instance through the static
 * Instance property and calls ParserTextAsset, which gets each table's bytes from its
 * inspector-assigned TextAsset or from a same-named file under StreamingAssets/DataBase, and turns
 * them into typed row arrays with CsvImporter.Parser. Formation and map-difficulty rows get a
 * second pass after parsing. The lookup methods are linear LINQ scans over those arrays. The
 * monster, cost and score formulas read the first GameParamsData row and the levels of the
 * characters currently in use from GameAttribute. The row classes at the end of the file tag each
 * field with the column header it is mapped to.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;






public class DataBase : MonoBehaviour
{
    /// <summary>
    /// 是否禁用导表
    /// </summary>
    public bool disableCsvImporter = false;
    /// <summary>
    /// 使用以CSV方式下载的配置表（下载地址配置在CsvImporter.cs中）
    /// </summary>
    public bool loadDataBaseFromStreamingAsset = false;


    /// <summary>
    /// Assigned only in Awake, so Instance is null until this component has woken, and a second
    /// DataBase in the scene would replace the first.
    /// </summary>
    static DataBase s_instacne;
    
    public static DataBase Instance
    {
        get
        {
            return s_instacne;
        }
    }


    #region Public Attributes
    //地图配置数据
    public TextAsset MapDataAsset;
    /// <summary>
    /// Hidden in the inspector because ParserTextAsset overwrites every one of these arrays from
    /// the matching TextAsset at startup; the same holds for each array below.
    /// </summary>
    [HideInInspector]
    public MapData[] MapDatas;
    //角色配置数据
    public TextAsset HeroDataAsset;
    [HideInInspector]
    public HeroData[] HeroDatas;

    //属性配置数据
    public TextAsset AttributeDataAsset;
    [HideInInspector]
    public AttributeData[] AttributeDatas;
    //子弹配置数据
    public TextAsset BulletDataAsset;
    [HideInInspector]
    public BulletData[] BulletDatas;
    //物品配置数据
    public TextAsset ItemDataAsset;
    [HideInInspector]
    public ItemData[] ItemDatas;
    //敌人配置数据
    public TextAsset EnemyDataAsset;
    [HideInInspector]
    public EnemyData[] EnemyDatas;
    //掉落配置数据
    public TextAsset DropDataAsset;
    [HideInInspector]
    public DropData[] DropDatas;

    //阵型配置数据
    public TextAsset[] FormationAssets;
    /// <summary>
    /// Gets one parsed array per entry of FormationAssets, appended in the same order;
    /// GetFormationDatasByDiffculty chooses among whole arrays.
    /// </summary>
    [HideInInspector]
    public List<FormationData[]> FormationDatas = new List<FormationData[]>();

    //升级属性配置账
    public TextAsset LevelUpAssets;
    [HideInInspector]
    public LevelUpData[] LevelUpDatas;

    //时装配置表
    public TextAsset FashionAssets;
    [HideInInspector]
    public FashionData[] FashionDatas;

    //技能配置表
    public TextAsset SkillAssets;
    [HideInInspector]
    public SkillData[] SkillDatas;

    //地图难度配置表
    public TextAsset MapDifficultAssets;
    [HideInInspector]
    public MapDifficultData[] MapDifficultDatas;

    //宠物配置表
    public TextAsset PetDataAssets;
    [HideInInspector]
    public PetData[] PetDatas;


    //商店配置表
    public TextAsset ShopDataAssets;
    [HideInInspector]
    public ShopData[] ShopDatas;

    //障碍配置表
    public TextAsset ObstacleDataAssets;
    [HideInInspector]
    public ObstacleData[] ObstacleDatas;

    //成就配置表
    public TextAsset AchievementDataAssets;
    [HideInInspector]
    public AchievementData[] AchievementDatas;

    //小贴士配置表
    public TextAsset TipsDataAssets;
    [HideInInspector]
    public TipsData[] TipsDatas;

    //教学配置表
    public TextAsset TeachDataAssets;
    [HideInInspector]
    public TeachData[] TeachDatas;

    //游戏参数配置表
    public TextAsset GameParamsDataAssets;
    [HideInInspector]
    public GameParamsData[] GameParamsDatas;


    //BOSS配置表
    public TextAsset BossDataAssets;
    [HideInInspector]
    public BossData[] BossDatas;

    //BOSS技能配置表
    public TextAsset BossSkillDataAssets;
    [HideInInspector]
    public BossSkillData[] BossSkillDatas;

    public TextAsset ProvinceDataAssets;
    [HideInInspector]
    public ProvinceData[] ProvinceDatas;

    public TextAsset RedeemCodeDataAssets;
    [HideInInspector]
    public RedeemCodeData[] RedeemCodeDatas;


    #endregion /* Public Attributes */

    #region MonoBehaviour Callbacks

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// Override this method to perform any Awake initialization, e.g. the building up the system.
    /// </summary>
    void Awake()
    {
        // Set before parsing, and Awake runs before any Start, so components that read Instance in
        // Start find the tables filled; reads from other Awake methods depend on script execution
        // order.
        s_instacne = this;
        ParserTextAsset();
    }
    /// <summary>
    /// Start is called on the frame when a script is enabled just before any of the Update methods is called the first time.
    /// Override this method to perform any Start initialization.
    /// </summary>
    void Start()
    {

    }
    #endregion

    //*************************************************** CSV配置表*******************************************/

    /// <summary>
    /// ParserTextAsset解析从网上下载的配置表
    /// </summary>
    void ParserTextAsset()
    {
        

        // Each table field must have an asset assigned even in StreamingAssets mode, because
        // GetDataBaseBytes always reads the asset's name or bytes.
        MapDatas = CsvImporter.Parser<MapData>(GetDataBaseBytes(MapDataAsset));
        HeroDatas = CsvImporter.Parser<HeroData>(GetDataBaseBytes(HeroDataAsset));
        AttributeDatas = CsvImporter.Parser<AttributeData>(GetDataBaseBytes(AttributeDataAsset));
        BulletDatas = CsvImporter.Parser<BulletData>(GetDataBaseBytes(BulletDataAsset));
        ItemDatas = CsvImporter.Parser<ItemData>(GetDataBaseBytes(ItemDataAsset));
        EnemyDatas = CsvImporter.Parser<EnemyData>(GetDataBaseBytes(EnemyDataAsset));
        DropDatas = CsvImporter.Parser<DropData>(GetDataBaseBytes(DropDataAsset));


        // List position i holds the rows of FormationAssets[i]; the list is only appended to,
        // never cleared here.
        for (int i = 0; i < FormationAssets.Length; i++)
        {
            FormationData[] DataArray = CsvImporter.Parser<FormationData>(GetDataBaseBytes(FormationAssets[i]));
            FormationDatas.Add(DataArray);
        }
        //这个字典排序 按照难度关系  两个table表 因为可以关联 全部添加完数据之后调用转换
        for (int i = 0; i < FormationDatas.Count; i++)
        {
            for (int j = 0; j < FormationDatas[i].Length; j++)
            {
                // Runs on every row of every formation array, including arrays parsed from earlier
                // assets in the list.
                FormationDatas[i][j].InitFormationData();
            }
        }

        LevelUpDatas = CsvImporter.Parser<LevelUpData>(GetDataBaseBytes(LevelUpAssets));
        FashionDatas = CsvImporter.Parser<FashionData>(GetDataBaseBytes(FashionAssets));
        SkillDatas = CsvImporter.Parser<SkillData>(GetDataBaseBytes(SkillAssets));

        //地图难度配置表解析
        MapDifficultDatas = CsvImporter.Parser<MapDifficultData>(GetDataBaseBytes(MapDifficultAssets));
        // Has to come right after the parse above, since it fills each row's difficultArray from
        // that row's ten difficult_N columns.
        InitMapDifficultArray();

        PetDatas = CsvImporter.Parser<PetData>(GetDataBaseBytes(PetDataAssets));
        ShopDatas = CsvImporter.Parser<ShopData>(GetDataBaseBytes(ShopDataAssets));
        ObstacleDatas = CsvImporter.Parser<ObstacleData>(GetDataBaseBytes(ObstacleDataAssets));
        AchievementDatas = CsvImporter.Parser<AchievementData>(GetDataBaseBytes(AchievementDataAssets));
        TipsDatas = CsvImporter.Parser<TipsData>(GetDataBaseBytes(TipsDataAssets));
      
        TeachDatas = CsvImporter.Parser<TeachData>(GetDataBaseBytes(TeachDataAssets));
        GameParamsDatas = CsvImporter.Parser<GameParamsData>(GetDataBaseBytes(GameParamsDataAssets));

        BossDatas = CsvImporter.Parser<BossData>(GetDataBaseBytes(BossDataAssets));
        BossSkillDatas = CsvImporter.Parser<BossSkillData>(GetDataBaseBytes(BossSkillDataAssets));

        ProvinceDatas = CsvImporter.Parser<ProvinceData>(GetDataBaseBytes(ProvinceDataAssets));
        RedeemCodeDatas = CsvImporter.Parser<RedeemCodeData>( GetDataBaseBytes(RedeemCodeDataAssets));

    }

    
    byte[] GetDataBaseBytes(TextAsset textAsset)
    {

        if (loadDataBaseFromStreamingAsset == true)
        {
            // In StreamingAssets mode the asset supplies only its name; for example an asset named
            // Hero is read from StreamingAssets/DataBase/Hero.txt, and a missing file makes
            // File.ReadAllBytes throw.
            return File.ReadAllBytes(Application.streamingAssetsPath + "/DataBase/" + textAsset.name + ".txt");
        }
        else
        {
            return textAsset.bytes;
        }
    }
    string GetDataBaseText(TextAsset textAsset)
    {
        if (loadDataBaseFromStreamingAsset == true)
        {

            // Same path rule as GetDataBaseBytes, but the file is read as text.
            return File.ReadAllText(Application.streamingAssetsPath + "/DataBase/" + textAsset.name + ".txt");
        }
        else
        {
            return textAsset.text;
        }
    }
    byte[] GetXmlDatas(TextAsset textAsset)
    {
        if (loadDataBaseFromStreamingAsset == true)
        {
            // Same rule with an .xml extension; in asset mode the bytes come straight from the
            // asset whatever its format.
            return File.ReadAllBytes(Application.streamingAssetsPath + "/DataBase/" + textAsset.name + ".xml");
        }
        else
        {
            return textAsset.bytes;
        }
    }


    /// <summary>
    /// GetMapDataByIndex根据Id获取地图配置信息
    /// </summary>  
    //**********************************地图数据************************************//
    public MapData GetMapDataByIndex(int index)
    {
        // FirstOrDefault returns the first row in table order whose index matches, so later rows
        // with the same index are never returned; with no match it yields the type's default. The
        // other single-row getters in this class behave the same way.
        return MapDatas.FirstOrDefault(obj => obj.index == index);
    }

    public MapData GetMapDataByName(string name)
    {
        return MapDatas.FirstOrDefault(obj => obj.mapName == name);
    }

    public MapData[] GetMapDatasByMapType(int mapType)
    {
        // Where plus ToArray gives a new array, empty when no row has that mapType, so callers can
        // change it without touching MapDatas.
        return MapDatas.Where(obj => obj.mapType == mapType).ToArray();
    }

    /// <summary>
    /// GetHeroDataByIndex根据Id获取角色配置信息
    /// </summary>  
    //**********************************角色数据************************************//
    public HeroData GetHeroDataByIndex(int index)
    {

        return HeroDatas.FirstOrDefault(obj => obj.index == index);
    }

    public AttributeData GetAttributeDataByIndex(int index)
    {
        return AttributeDatas.FirstOrDefault(obj => obj.index == index);

    }

    public BulletData GetBulletDataByIndex(int index)
    {
        return BulletDatas.FirstOrDefault(obj => obj.index == index);
    }

    public BulletData[] GetBulletDataByBulletType(int bulletType)
    {
        return BulletDatas.Where(obj => obj.bullet_type == bulletType).ToArray();
    }

    public ItemData GetItemDataByItemID(int id)
    {
        return ItemDatas.FirstOrDefault(obj => obj.itemID == id);
    }

    public ItemData[] GetItemsDataByItemType(int type)
    {
        return ItemDatas.Where(obj => obj.itemType == type).ToArray();
    }

    public EnemyData GetEnemyDataByIndex(int index)
    {
        return EnemyDatas.FirstOrDefault(obj => obj.index == index);
    }
    //掉落
    public DropData GetDropDataByIndex(int index)
    {
        return DropDatas.FirstOrDefault(obj => obj.index == index);
    }
    public DropData[] GetDropDatasByDropID(int drop_id)
    {
        return DropDatas.Where(obj => obj.drop_id == drop_id).ToArray();
    }

    public FormationData[] GetFormationDatasByDiffculty(int diff)
    {
        // Each candidate array is classified by the diffcultyDegree of its first row only, so
        // every formation asset needs at least one row.
        List<FormationData[]> selects = FormationDatas.Where(obj => obj[0].diffcultyDegree == diff).ToList();
        if (selects.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound; with three matching arrays
            // it returns 0, 1 or 2, so each array is equally likely.
            return selects[Random.Range(0, selects.Count)];
        }
        else
        {
            UnityEngine.Debug.LogError("阵型数据  读取错误 ！！！！ selects.Count <=0");
            return null;
        }
    }

    //***************************************升级属性**************************************
    public LevelUpData GetLevelUpDataByLevel(int RoleID, int level = 0)
    {
        // Needs both RoleID and level to match, and level defaults to 0 when the caller leaves it
        // out.
        foreach (var item in LevelUpDatas)
        {
            if (item.RoleID == RoleID && item.level == level)
            {
                return item;
            }
        }
        // Logs the error and returns null, so callers must check the result.
        UnityEngine.Debug.LogError("level data doesn't include this RoleID" + RoleID);
        return null;
    }

    //************************时装************************//
    public FashionData[] GetFashionDatasByHeroID(int heroID)
    {
        // Sorted by index ascending after filtering; OrderBy is stable, so rows with equal index
        // keep their table order.
        return FashionDatas.Where(obj => obj.roleID == heroID).OrderBy(obj => obj.index).ToArray();
    }

    public FashionData GetFashionDataByHeroIDAndIndex(int heroID, int idx)
    {
        return FashionDatas.FirstOrDefault(obj => obj.roleID == heroID && obj.index == idx);
    }

    public FashionData GetFashionDataByDressIndex(int dressIndex)
    {
        return FashionDatas.FirstOrDefault(obj => obj.Dressindex == dressIndex);
    }

    //***************************技能*************************//
    public SkillData GetSkillDataByIndexl(int index)
    {
        return SkillDatas.FirstOrDefault(obj => obj.index == index);
    }

    //***************地图难度***************//
    void InitMapDifficultArray()
    {
        for (int i = 0; i < MapDifficultDatas.Length; i++)
        {
            // Writes slots 0 to 9, so each row's difficultArray must already hold at least ten
            // elements.
            MapDifficultDatas[i].difficultArray[0] = MapDifficultDatas[i].difficult_1;
            MapDifficultDatas[i].difficultArray[1] = MapDifficultDatas[i].difficult_2;
            MapDifficultDatas[i].difficultArray[2] = MapDifficultDatas[i].difficult_3;
            MapDifficultDatas[i].difficultArray[3] = MapDifficultDatas[i].difficult_4;
            MapDifficultDatas[i].difficultArray[4] = MapDifficultDatas[i].difficult_5;
            MapDifficultDatas[i].difficultArray[5] = MapDifficultDatas[i].difficult_6;
            MapDifficultDatas[i].difficultArray[6] = MapDifficultDatas[i].difficult_7;
            MapDifficultDatas[i].difficultArray[7] = MapDifficultDatas[i].difficult_8;
            MapDifficultDatas[i].difficultArray[8] = MapDifficultDatas[i].difficult_9;
            MapDifficultDatas[i].difficultArray[9] = MapDifficultDatas[i].difficult_10;
        }
    }

    public MapDifficultData GetMapDifficultyByIndex(int idx)
    {
        return MapDifficultDatas.FirstOrDefault(obj => obj.index == idx);
    }

    public MapDifficultData[] GetMapDifficultyByType(int type)
    {
        return MapDifficultDatas.Where(obj => obj.type == type).ToArray();
    }

    //************************宠物***************************//
    public PetData GetPetDataByIndex(int idx)
    {
        return PetDatas.FirstOrDefault(obj => obj.pet_index == idx);
    }

    //************************商店*****************************//
    public ShopData GetShopDataByIndex(int idx)
    {
        return ShopDatas.FirstOrDefault(obj => obj.commodity_IndexID == idx);
    }

    public ShopData[] GetShopDataByItemType(int type)
    {
        return ShopDatas.Where(obj => obj.commodity_type == type).ToArray();
    }

    public ShopData[] GetShopDatasByConsumeType(int type)
    {
        return ShopDatas.Where(obj => obj.consume_type == type).ToArray();
    }

    public ShopData[] GetShopDatasPropType(int type)
    {
        return ShopDatas.Where(obj => obj.Prop_type01 == type).ToArray();
    }

    //************************障碍******************************//
    public ObstacleData GetObstacleDataByID(int id)
    {
        return ObstacleDatas.FirstOrDefault(obj => obj.id == id);
    }

    //*************************成就*****************************//
    public AchievementData GetAchievementDataByID(int id)
    {
        return AchievementDatas.FirstOrDefault(obj => obj.Achi_IndexID == id);
    }

    //*************************小贴士*****************************//
    public TipsData GetTipsDataByIndex(int index)
    {
        return TipsDatas.FirstOrDefault(obj => obj.index == index);
    }

    //*************************教学*****************************//
    public TeachData GetTeachsDataByIndex(int index)
    {
        return TeachDatas.FirstOrDefault(obj => obj.index == index);
    }

    public TeachData[] GetTeachsDataByBigIndex(int big_index)
    {
        // Gives one group's rows in index order, e.g. every tutorial step whose big_index is 2.
        return TeachDatas.Where(obj => obj.big_index == big_index).OrderBy(obj => obj.index).ToArray();
    }

    public int GetTeachsLastDataWithBigIndex()
    {
        // Sorts a copy by index and takes the last element, which is the row with the largest
        // index; an empty TeachDatas makes datas.Length - 1 equal -1 and throws
        // IndexOutOfRangeException.
        TeachData[] datas = TeachDatas.OrderBy(obj => obj.index).ToArray();
        return datas[datas.Length - 1].big_index;
    }

    public int GetTeachsLastIndex()
    {
        TeachData[] datas = TeachDatas.OrderBy(obj => obj.index).ToArray();
        return datas[datas.Length - 1].index;
    }

    public GameParamsData GetGameParams()
    {
        // Only the first row is read here and in every formula below; any further rows in the
        // table have no effect.
        return GameParamsDatas[0];
    }

    /***
    * 冒险模式计算
    * F = Round{（X+A*b^count）/ 1000} × 1000
    * @param times 第times 次 恢复
    * */
    public int GetAdventureConsumByInTime(int times)
    {
        GameParamsData gameParam = GameParamsDatas[0];
        // Computes (tr_coinConsum + A × (B/100)^times) / 1000; with coinConsum 5000, A 1000, B 200
        // and times 2 this gives (5000 + 4000) / 1000 = 9.
        float adventureConsumByInTime = (gameParam.tr_coinConsum + gameParam.tr_coinConsumParam_A * Mathf.Pow(gameParam.tr_coinConsumParam_B / 100f, times)) / 1000f;
        // Rounds to whole thousands, giving 9000 in the example; Mathf.RoundToInt sends halves to
        // the even integer, so 2.5 becomes 2000.
        int result = Mathf.RoundToInt(adventureConsumByInTime) * 1000;
        return result;
    }

    /***
     * 测算次数之前的消耗怪物是否可以掉落钻石
     * @param times 次数
     * @return 布尔值 true 可以   false  不可以
     ***/
    public bool GetCanDropDiamondByDropedTimes(int times)
    {
        GameParamsData gameParam = GameParamsDatas[0];
        // Inclusive bound: times equal to tr_dropDiamondTimes still allows a diamond drop.
        return (times <= gameParam.tr_dropDiamondTimes);
    }


    /**
     * 计算怪物HP上限 （每隔30毫秒计算一次）
     * F(x) = B +( X - m × n ) × (HPXZhibiao / m) * 各关卡甲兵数量对难度的修正系数
     * B 是当前阵型的基础HP(HPbase)，
     * X是本局游戏进行的总秒数(runtime)，
     * n是关底boss被击杀了几次(killBOSS)，
     * m是预测玩家多久能打过一个阵型(m) forecastBattileTime，
     * HPXZhibiao 是游戏参数HP相关系数(HPXiShu)，
     * 在配置表的GiP 1.0 游戏参数表中。
     ***/

    public int GetMonsterMaxHP(int baseHP, int killBossNumb, int gameSeconds)
    {
        // The level-based factor, the forecast time and GetGameStep are all recomputed on each
        // call, so a change in character levels shows up at once.
        float HPXZhibiao = GetMonsterHPParam();
        float m = GetMonsterForecastTime();
        // One hatch gives (1 + 1) / 4 = 0.5, three give 1.0, and more than three raise HP above
        // the unscaled value.
        float hatchcount = (GameAttribute.gameAttribute.GetCurrentHatchCount() + 1) / 4f;//人物数量修正系数
        // With baseHP 100, step 50, HP factor 20, m 10 and three hatches: (100 + 50 × 20 / 10) ×
        // 1.0 = 200, rounded up.
        int result = Mathf.CeilToInt((baseHP + GetGameStep(killBossNumb, gameSeconds) * (HPXZhibiao / m)) * hatchcount);
        return result;
    }
    /**
     * 计算 伤害 上限
     *  F(x) = B + （X - m × n）× （ATKXZhibiao / m）
     * @param baseAttack 
     * @param killBossNumb 
     * @return 返回值结果为负数 时取 配置表中的怪物攻击力的基础值
     **/
    public int GetMonsterMaxAttack(int baseAttack, int killBossNumb, int gameSeconds)
    {
        //怪物伤害上限系数 修正值  （判断玩家当前使用的角色的总等级 统计的平均值 / 各玩家等级） × 游戏参数中怪物攻击力修正系数XZHIBIAO
        float ATKXZhibiao = GetMonsterAttackParam();
        float m = GetMonsterForecastTime();
        // Same growth as GetMonsterMaxHP without the hatch factor; baseAttack 10, step 50, attack
        // factor 4 and m 10 give 10 + 50 × 0.4 = 30.
        int result = Mathf.CeilToInt(baseAttack + GetGameStep(killBossNumb, gameSeconds) * ((ATKXZhibiao) / m));
        return result;
    }

    /*****
     * 冒险 计分 规则
     * Z = B × dZhibiao ＋ KillScore + （B × dZhibiao × JiangliZhibiao）
     * B 为游戏距离
     * dZhibiao 距离分数系数
     * KillScore 击杀怪物加分  配置表中各个物体的scord猜测应该就是每个物体所加的分数
     * 在此只取所有物体scord的总和killScores
     **/
    public int GetGameScores(int distance, int killScores)
    {
        GameParamsData gameParam = GameParamsDatas[0];

        // Distance score times a bonus of 1 + (distance / ad_awardDistance) × ad_awardParam / 100,
        // plus kill points, rounded up; with distance 1000, ad_scoreParam 100, ad_awardDistance
        // 500, ad_awardParam 50 and 30 kill points: 1000 × 2 + 30 = 2030.
        int result = Mathf.CeilToInt(distance * gameParam.ad_scoreParam / 100
        * (1 + (distance / gameParam.ad_awardDistance) * gameParam.ad_awardParam / 100) + killScores);


        return result;
    }
    //******************************测算怪物属性参数的方法******************************
    /***
    * HP计算
    * 当前时间cuttentTime
    */
    //获取怪物血量基础 基本修正值
    int GetMonsterHPParam()
    {
        // Averages the level of every character in currentUseCharacters and scales it by
        // ad_HPAddParam; levels 3 and 4 give 3.5, and a parameter of 2 gives 7. The array needs at
        // least one character for the average.
        float tempParam = 0;
        for (int i = 0; i < GameAttribute.gameAttribute.currentUseCharacters.Length; i++)
        {
            tempParam += GameAttribute.gameAttribute.currentUseCharacters[i].level;
        }

        tempParam = tempParam / GameAttribute.gameAttribute.currentUseCharacters.Length;
        return Mathf.CeilToInt(tempParam * GameParamsDatas[0].ad_HPAddParam);
    }
    //获取怪物伤害基础 基本修正值
    int GetMonsterAttackParam()
    {
        // Same average as GetMonsterHPParam, scaled by ad_AttackAddParam instead.
        float tempParam = 0;
        for (int i = 0; i < GameAttribute.gameAttribute.currentUseCharacters.Length; i++)
        {
            tempParam += GameAttribute.gameAttribute.currentUseCharacters[i].level;
        }

        tempParam = tempParam / GameAttribute.gameAttribute.currentUseCharacters.Length;
        return Mathf.CeilToInt(tempParam * GameParamsDatas[0].ad_AttackAddParam);
    }
    //预估击杀时间
    int GetMonsterForecastTime()
    {
        // Average level × ad_attachTimeParam + ad_baseTime, rounded up; average 3.5, parameter 2
        // and base 5 give 12. The two monster formulas divide by this value.
        float tempParam = 0;
        for (int i = 0; i < GameAttribute.gameAttribute.currentUseCharacters.Length; i++)
        {
            tempParam += GameAttribute.gameAttribute.currentUseCharacters[i].level;
        }

        tempParam = tempParam / GameAttribute.gameAttribute.currentUseCharacters.Length;
        return Mathf.CeilToInt(tempParam * GameParamsDatas[0].ad_attachTimeParam + GameParamsDatas[0].ad_baseTime);
    }


    int GetGameStep(int killBossNumb, int gameSeconds)
    {
        // Elapsed seconds plus B × (A/100)^kills; with A 150, B 20 and two boss kills: 20 × 2.25 =
        // 45, so 60 seconds yield 105. With no kills B is added as it is.
        return Mathf.CeilToInt(gameSeconds + Mathf.Pow(GameParamsDatas[0].ad_killBossAddParam_A / 100f, killBossNumb) * GameParamsDatas[0].ad_killBossAddParam_B);
    }

    //***************BOSS配置***********//
    public BossData GetBossDataByIndex(int index)
    {
        return BossDatas.FirstOrDefault(obj => obj.index == index);
    }
    //***************BOSS技能配置***********//
    public BossSkillData GetBossSkillDataByIndex(int index)
    {
        return BossSkillDatas.FirstOrDefault(obj => obj.index == index);
    }

    //************************省份***************************//
    public ProvinceData GetProvinceDataByProvince(string prv)
    {
        // Matches when the stored province text contains prv as a substring, so a short query can
        // match several rows and the first in table order wins.
        return ProvinceDatas.FirstOrDefault(obj => obj.province.Contains(prv));
    }

    //**************************兑换码**************************//
    public bool IsRedeemCodeExist(string code)
    {
        // Exact, case-sensitive string comparison; the first row with an equal code decides the
        // result.
        RedeemCodeData data = RedeemCodeDatas.FirstOrDefault(obj => obj.redeemCode == code);
        
        if(data != null)
        {
            return true;
        }

        return false;

    }

    public RedeemCodeData GetRedeemCodeDataByCode(string code)
    {
        return RedeemCodeDatas.FirstOrDefault(obj => obj.redeemCode == code);
    }

}


/// <summary>
/// One achievement row; ColumnMapping on each field names the column header it is mapped to.
/// </summary>
[System.Serializable]
public class AchievementData
{
    /// <summary>
    /// Numbered from 1, so the integer stored in Achi_Operator maps directly: 1 is Equal, 3 is
    /// GreaterEqual, 5 is LessEqual.
    /// </summary>
    public enum Achi_Operator_Type { Equal = 1, Greater, GreaterEqual, Less, LessEqual }
    [ColumnMapping(new string[] { "索引ID" })]
    public int Achi_IndexID;            //成就ID
    [ColumnMapping(new string[] { "成就名称" })]
    public string Achi_Name;            //成就名称
    [ColumnMapping(new string[] { "成就描述" })]
    public string Achi_Description;     //成就描述
    [ColumnMapping(new string[] { "成就ICON" })]
    public string Achi_Icon;            //成就图标
    [ColumnMapping(new string[] { "成就类型" })]
    public int Achi_Type;               //成就类型
    /// <summary>
    /// Refers to another row's Achi_IndexID, which GetAchievementDataByID can look up to follow the
    /// chain.
    /// </summary>
    [ColumnMapping(new string[] { "下个成就ID" })]
    public int Achi_NextIndexID;        //下个成就ID
    [ColumnMapping(new string[] { "是否首成就" })]
    public int Achi_IsFirst;            //是否为首个成就，前端优先显示
    [ColumnMapping(new string[] { "成就条件关系" })]
    public int Achi_Operator;           //成就条件关系
    [ColumnMapping(new string[] { "成就条件参数" })]
    public int Achi_Requirement;        //成就条件参数
    [ColumnMapping(new string[] { "商品ID" })]
    public int AchiCommodity_IndexID;    //商品ID
}


[System.Serializable]
public class AttributeData
{
    [ColumnMapping(new string[] { "索引" })]
    public int index;
    [ColumnMapping(new string[] { "属性名" })]
    public string attribute_name;

}

[System.Serializable]
public class BossData
{
    [ColumnMapping(new string[] { "BOSS索引" })]
    public int index;
    [ColumnMapping(new string[] { "BOSS名称" })]
    public string boss_name;
    [ColumnMapping(new string[] { "基础攻击力" })]
    public int attack;
    /// <summary>
    /// The header marks this value as parts per ten thousand, so 1500 means 15 percent; the same
    /// unit applies to hp_grow, fuhuo_hp and the first HP range.
    /// </summary>
    [ColumnMapping(new string[] { "攻击力成长（万分比）" })]
    public int attack_grow;
    [ColumnMapping(new string[] { "基础血量" })]
    public int hp;
    [ColumnMapping(new string[] { "血量成长（万分比）" })]
    public int hp_grow;
    [ColumnMapping(new string[] { "BOSS模型" })]
    public string boss_model;
    [ColumnMapping(new string[] { "BOSS图标" })]
    public string boss_icon;
    [ColumnMapping(new string[] { "掉落分数" })]
    public int score;
    [ColumnMapping(new string[] { "掉落ID" })]
    public int drop_id;
    [ColumnMapping(new string[] { "移动速度（横向）" })]
    public int speed;
    [ColumnMapping(new string[] { "BOSS复活等待时间" })]
    public int fuhuo_wait;
    [ColumnMapping(new string[] { "BOSS复活恢复血量（万分比）" })]
    public int fuhuo_hp;
    /// <summary>
    /// The header gives this time in milliseconds, the same unit as the AI attack intervals.
    /// </summary>
    [ColumnMapping(new string[] { "道具小怪出现时间（毫秒）" })]
    public int item_time;
    [ColumnMapping(new string[] { "AI1类型" })]
    public int AI1_type;
    [ColumnMapping(new string[] { "AI1攻击间隔（毫秒）" })]
    public int AI1_attackspace;
    /// <summary>
    /// Kept as raw text like the other AI list columns; each of the four AI blocks uses the same
    /// five columns.
    /// </summary>
    [ColumnMapping(new string[] { "血量范围1（万分比）" })]
    public string AI1_hp_range;
    [ColumnMapping(new string[] { "AI1技能序号" })]
    public string AI1_skill_array;
    [ColumnMapping(new string[] { "AI1技能权重" })]
    public string AI1_skill_weigth;
    [ColumnMapping(new string[] { "AI1技能次数" })]
    public string AI1_skill_num;
    [ColumnMapping(new string[] { "AI2类型" })]
    public int AI2_type;
    [ColumnMapping(new string[] { "AI2攻击间隔（毫秒）" })]
    public int AI2_attackspace;
    [ColumnMapping(new string[] { "血量范围2" })]
    public string AI2_hp_range;
    [ColumnMapping(new string[] { "AI2技能序号" })]
    public string AI2_skill_array;
    [ColumnMapping(new string[] { "AI2技能权重" })]
    public string AI2_skill_weigth;
    [ColumnMapping(new string[] { "AI2技能次数" })]
    public string AI2_skill_num;
    [ColumnMapping(new string[] { "AI3类型" })]
    public int AI3_type;
    [ColumnMapping(new string[] { "AI3攻击间隔（毫秒）" })]
    public int AI3_attackspace;
    [ColumnMapping(new string[] { "血量范围3" })]
    public string AI3_hp_range;
    [ColumnMapping(new string[] { "AI3技能序号" })]
    public string AI3_skill_array;
    [ColumnMapping(new string[] { "AI3技能权重" })]
    public string AI3_skill_weigth;
    [ColumnMapping(new string[] { "AI3技能次数" })]
    public string AI3_skill_num;
    [ColumnMapping(new string[] { "AI4类型" })]
    public int AI4_type;
    [ColumnMapping(new string[] { "AI4攻击间隔（毫秒）" })]
    public int AI4_attackspace;
    [ColumnMapping(new string[] { "血量范围4" })]
    public string AI4_hp_range;
    [ColumnMapping(new string[] { "AI4技能序号" })]
    public string AI4_skill_array;
    [ColumnMapping(new string[] { "AI4技能权重" })]
    public string AI4_skill_weigth;
    [ColumnMapping(new string[] { "AI4技能次数" })]
    public string AI4_skill_num;

}
