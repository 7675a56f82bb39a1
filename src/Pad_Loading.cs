/*
 * Shows a loading screen whose progress bar tracks the load of a scene named in a static field.
 * StartJumpScene stores the target name and opens the GameLoading scene. When this pad starts
 * there, it shows a tip, waits half a second, then loads the target asynchronously with activation
 * held back. A display counter climbs by one per frame toward the load progress, then on to 150
 * while the bar caps at 100, and only then is the scene let in. For the Running scene it also
 * pools enemy instances during that wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Pad_Loading : PadBase
{
    public static Pad_Loading Instance = null;

    [HideInInspector]
    public Image m_background;
    [HideInInspector]
    public Slider m_loading;
    [HideInInspector]
    public Text m_text;
    [HideInInspector]
    public int m_progressValue;
    [HideInInspector]
    public bool isDone;
    [HideInInspector]
    public Image m_image_woniu;
    Vector2 woniu_pos;
    [HideInInspector]
    public Image m_image_caihong;
    [HideInInspector]
    public Text m_tips;

    // 敌人预制体
    public GameObject[] EnemyPrefabs;
    public AudioClip[] AudioPrefabs;

    /// <summary>
    /// Static, so the name survives the scene change made in StartJumpScene and can be read by the
    /// new pad's Start.
    /// </summary>
    public static string s_SceneName = string.Empty;

    GameObject newPrefabe;

    #region 外部提供调用接口

    /// <summary>
    /// 外部调用加载场景接口
    /// </summary>
    /// <param name="SceneName">场景名字</param>
    public static void StartJumpScene(string SceneName)
    {
        s_SceneName = SceneName;
        SceneManager.LoadScene("GameLoading");
    }

    #endregion

    #region override
    protected override void Awake()
    {
        Instance = this;

        m_background = this.transform.Find("BackGround").GetComponent<Image>();
        m_loading = this.transform.Find("Loading").GetComponent<Slider>();
        m_text = this.transform.Find("Num").GetComponent<Text>();
        m_tips = this.transform.Find("Tips").GetComponent<Text>();
        m_image_woniu = transform.Find("WoNiu").GetComponent<Image>();
        m_image_caihong = transform.Find("CaiHong").GetComponent<Image>();

        // The snail's starting position is the origin that SetProgressValue offsets from.
        woniu_pos = m_image_woniu.rectTransform.anchoredPosition;

        isDone = false;
    }

    protected override void Start()
    {
        StartCoroutine(Wait(0.5f));
        if (s_SceneName.Equals("GameStart") ||
           s_SceneName.Equals("Training"))
        {
            GameManager.Instance.DestroryNoDeleteGameobjec();
        }
  
        int index = MyRand.GetRandom(1, DataBase.Instance.TipsDatas.Length);
        TipsData tipsData = DataBase.Instance.GetTipsDataByIndex(index);
        m_tips.text = tipsData.tip_text.ToString();
       
        SetProgressValue(0);
    }
    #endregion

    #region  操作
    IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);

        StartCoroutine(LoadingScene(s_SceneName));
    }

    /// <summary>
    /// Pushes one percentage (0 to 100) to the slider, rainbow fill, snail and label; at 50 the
    /// fill is 0.5 and the snail sits 166.5 units right of its start.
    /// </summary>
    private void SetProgressValue(int value)
    {
        m_progressValue = value;
        m_loading.value = value;

        m_image_caihong.fillAmount = (value / 100f);
        m_image_woniu.rectTransform.anchoredPosition = new Vector2(woniu_pos.x + 333f * (value / 100f), woniu_pos.y);

        m_text.text = value + "%";
    }
    #endregion

    #region 加载新场景 异步线程
    IEnumerator LoadingScene(string SceneName)
    {
        int displayProgress = 0;
        int toProgress = 0;

        AsyncOperation op = SceneManager.LoadSceneAsync(SceneName);

        // With activation held, Unity's progress stops at 0.9, which is what ends the first loop.
        op.allowSceneActivation = false; 

        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            // Counts up one per frame so the bar moves smoothly even when the real progress jumps.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetProgressValue(displayProgress);

                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        // After the real load the counter runs on to 150 while the bar shows at most 100, so the
        // full bar holds for about fifty frames before activation. The counter enters this loop at
        // 89 or less and rises by one, so it equals 90 exactly once and pooling starts once.
        toProgress = 150;
        while (displayProgress < toProgress)
        {
            if (!isDone)
            {
                ++displayProgress;
                SetProgressValue(displayProgress < 100 ? displayProgress : 100);
                if (s_SceneName.Equals("Running"))
                {
                    if (displayProgress == 90)
                    {
                        StartCoroutine(LoadingResource("MonsterPrefabs", EnemyPrefabs));
                    }
                }
                
            }
            yield return new WaitForEndOfFrame();
        }

        op.allowSceneActivation = true;
    }

    /// <summary>
    /// Builds 15 inactive copies of each prefab under the GameManager's preload node and lists
    /// their Enemy components by prefab name, yielding a frame per prefab. Copies are suffixed with
    /// the prefab index, so every copy of the third prefab ends in 2.
    /// </summary>
    IEnumerator LoadingResource(string path, GameObject[] array)
    {
        newPrefabe = null;
        for (int i = 0; i < array.Length; ++i)
        {
            GlobalData.s_enemyDictionary.Add(array[i].name, new List<Enemy>());

            for(int j = 0; j < 15; j++)
            {
                newPrefabe = LoadTools.CreatePrefab(GlobalData.s_monsterPath + array[i].name, Vector3.zero, GameManager.Instance.preload);
                newPrefabe.name = newPrefabe.name + i;

                newPrefabe.SetActive(false);

                GlobalData.s_enemyDictionary[array[i].name].Add(newPrefabe.GetComponent<Enemy>());
            }

            yield return new WaitForEndOfFrame();
        }       
    }

    #endregion

}
