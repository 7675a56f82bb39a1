/*
 * Keeps one persistent GameManager that other scenes hand their UI manager, player and map
 * generators to through the Init methods. It also holds the game state and attack flag that
 * PlayerDie resets. Awake claims the singleton slot, fixes screen and frame-rate settings and
 * starts a version check. Start then runs OnUpdateResource, which goes straight to StartGame and
 * the asset bundle manifest load. An optional download path walks needDownLoadDic one file at a
 * time before starting the game, and UI images get sprites by loading a prefab from the
 * spriteprefabs bundle and copying its SpriteRenderer sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;

public class GameManager : MonoBehaviour 
{
    public bool isAssetBundle;

    public PlayerManager playerManager;//player manager
    public GameAttribute gameAttribute;//GameAttribute

    public UIManager uiManager;//uimanager  
    private UpdateManager updateManager;//update manager


    [HideInInspector]
    public CharacterController playerController;//player controller
    public InfiniteObjectGenerator infiniteObjectGenerator;//infiniteObjectGenerator
    public SpecialInfiniteObjectGenerator specialInfiniteObjectGenerator;

    public GameObject preload;

    //singleton
    private static GameManager _instance;

    /// <summary>
    /// The outer key is the url passed to BeginDownload and the inner key is the file name; the
    /// long values are not read here.
    /// </summary>
    private Dictionary<string, Dictionary<string, long>> needDownLoadDic = new Dictionary<string, Dictionary<string, long>>();

    //protected constructor
    protected GameManager()
    {
        // A new manager starts in the Start state and not attacking.
        gameState = GameState.Start;
        isAttacking = false;
   
    }


    public GameState gameState { get; set; }
    public bool isAttacking { get; set; }

    //GameManager instance
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameManager();
            }
            return _instance;
        }
    }

    public DataBase m_database;
    public static DataBase database
    {
        get
        {
            return ReferenceEquals(Instance, null) ? null : Instance.m_database;
        }
        set
        {
            if (!ReferenceEquals(Instance, null))
                Instance.m_database = value;
        }
    }


    private void Update()
    {
        // Debug keys: Q logs every name in spriteNameList, and W opens the package pad through the
        // UIManager singleton.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            for (int i = 0; i < spriteNameList.Count;i++ )
            {
                Debug.Log(spriteNameList[i]);
            }
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            Pad_Package pad = UIManager.Instance.GetPad("Pad_Package") as Pad_Package;
            pad.ShowPad(true);
        }
    }

    
    private void Awake()
    {
        updateManager = UpdateManager.Initialize();//update manager

        //不暗屏
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //30帧 
        Application.targetFrameRate = 30;

        //DontDestroyOnLoad
        DontDestroyOnLoad(gameObject);

        //Singleton
        if (_instance == null)
        {
            // The first manager to wake keeps the slot, and any later copy is destroyed at once,
            // so only the first one survives scene loads.
            _instance = this;

        }
        else
        {
            DestroyImmediate(gameObject);
        }

        // Only a player assigned in the Inspector is wired here; scenes loaded later pass theirs
        // in through InitPlayerObject.
        if (playerManager)
        {
            playerController = playerManager.transform.GetComponent<CharacterController>();
        }

        CheckVersion();
    }
    //init Managers from another scene
    public void InitUIManagerObject(UIManager uiMgr)
    {
        uiManager = uiMgr;
        // The pad's package index is copied from GameAttribute each time a new UI manager is
        // handed over, so the pad opens on the stored package.
        Pad_Package pad = uiManager.GetPad("Pad_Package") as Pad_Package;
        pad.packageIndex = GameAttribute.gameAttribute.packageIndex;
    }

    public void InitPlayerObject(PlayerManager playerMgr)
    {
        playerManager = playerMgr;
        playerController = playerManager.transform.GetComponent<CharacterController>();
    }
     //是否显示主摄相机
    public void ShowMainCamera(bool isShow)
    {
        if (Camera.main)
        {
            // Camera.main only finds an active camera, so the last one found is cached; this lets
            // a hidden camera be shown again after Camera.main starts returning null.
            mainCam = Camera.main;
        }
        mainCam.gameObject.SetActive(isShow);
    }

    public void InitMapObject(InfiniteObjectGenerator iog)
    {
        infiniteObjectGenerator = iog;
        // Only a generator registered while the active scene's name contains Running is kept
        // across loads; DestroryNoDeleteGameobjec removes it again.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("Running")) 
        {
            DontDestroyOnLoad(infiniteObjectGenerator.gameObject);
        }
    }
    public void InitMapObject(SpecialInfiniteObjectGenerator iog)
    {
        specialInfiniteObjectGenerator = iog;
    }

    //player die
    public void PlayerDie()
    {
        // Clearing the attack flag together with setting Dead keeps a dead player from still
        // counting as attacking.
        isAttacking = false;

        //make player state die
        gameState = GameState.Dead;
    }

    //destroy
    public void DestroryNoDeleteGameobjec()
    {
        // Removes the objects kept alive across scene loads, the map generator and the play
        // canvas, when they exist.
        if (infiniteObjectGenerator)
        {
            Destroy(infiniteObjectGenerator.gameObject);
        }
        if (PlayCanvas.instance) 
        {
            Destroy(PlayCanvas.instance.gameObject);
        }       
    }

    void Start() 
    {
        StartCoroutine(OnUpdateResource());
    }

    IEnumerator OnUpdateResource()
    {
        StartGame();
        yield break;  //测试
    }

    public void CancelDownload()
    {
        StartGame();
    }

    public void StartDownLoad()
    {
        StartCoroutine(DownLoadAllAssets());
    }

    IEnumerator DownLoadAllAssets()
    {
        foreach (var item in needDownLoadDic)
        {
            foreach (var dic in item.Value)
            {
                BeginDownload(item.Key, dic.Key);  //线程下载

                // Files are fetched one at a time: the next download event is not raised until the
                // update manager reports the current one finished, checked once per frame.
                while (!(updateManager.IsDownFinish()))
                {
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForEndOfFrame();
            }
        }
        // This runs after every file in the dictionary is processed; with an empty dictionary it
        // starts the game at once.
        StartGame();
    }

    // Begin download assets
    void BeginDownload(string url, string file)
    {
        // The file is queued by raising an event, not by calling the update manager directly.
        GameEvent.EventDispatcher.TriggerEvent<string, string>(GameEvent.EventConst.ADD_DOWNLOAD_FILE, url, file);
    }

    public List<string> spriteNameList = new List<string>();

    void StartGame()
    {
        Debug.Log("所有资源下载完，可以开始游戏");
        StartCoroutine(Initialize());
    }

    protected IEnumerator Initialize()
    {
        // Initialize AssetBundleManifest which loads the AssetBundleManifest object.
        var request = AssetBundleManager.Initialize();
        // A null request means there is nothing to wait for, so the coroutine ends without
        // yielding.
        if (request != null)
        {
            yield return StartCoroutine(request);
        }
    }

    public void SetUISpriteAssetsByName(UnityEngine.UI.Image Img,string spriteName)
    {
        // Sprites always come from the spriteprefabs bundle, and the name picks the prefab inside
        // it.
        StartCoroutine(InstantiateGameObjectAsync("spriteprefabs.unity3d", Img, spriteName));
    }
    protected IEnumerator InstantiateGameObjectAsync(string assetBundleName, UnityEngine.UI.Image Img, string assetName)
    {
        // This is simply to get some accurate timing for the example
        var startTime = Time.realtimeSinceStartup;

        // Load asset
        var request = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(GameObject));
        if (request == null)
            yield break;

        yield return StartCoroutine(request);

        // Get the asset
        assetPrefab = request.GetAsset<GameObject>();

        if (assetPrefab != null)
        {
            // The prefab must carry a SpriteRenderer, whose sprite is copied into the Image; a
            // missing asset leaves the Image unchanged.
            Img.sprite = assetPrefab.GetComponent<SpriteRenderer>().sprite;
        }

        // Calculate and display the elapsed time
        var elapsedTime = Time.realtimeSinceStartup - startTime;
        Debug.Log(assetName + (assetPrefab == null ? " was not" : " was") + " loaded successfully in " + elapsedTime + " seconds");
    }

    private GameObject assetPrefab;

    protected IEnumerator InitializeLevelAsync(string sceneAssetBundle, string levelName, bool isAdditive)
    {
        // This is simply to get some accurate timing for the example
        var startTime = Time.realtimeSinceStartup;

        // Load level from assetBundle.
        var request = AssetBundleManager.LoadLevelAsync(sceneAssetBundle, levelName, isAdditive);
        // A null request ends the coroutine before the timing log.
        if (request == null)
            yield break;
        yield return StartCoroutine(request);

        // Calculate and display the elapsed time.
        float elapsedTime = Time.realtimeSinceStartup - startTime;
        Debug.Log("Finished loading scene " + levelName + " in " + elapsedTime + " seconds");
    }
    
    //===================new add=====version update=====
    public string versionUpdateUrl;
    public bool isNeedUpdateVersion = false;
    public float newVersionNumb;


    private Camera mainCam;//摄像机

    //check the version 
    public void CheckVersion()
    {
        // With no network the check is skipped, and the update flag and version number are reset
        // to false and zero; otherwise the request goes to NetManager.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            isNeedUpdateVersion = false;
            newVersionNumb = 0;
        }
        else
        {
            NetManager.Instance.AskCheckVersion();
        }
    }

}
