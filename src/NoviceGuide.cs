/*
 * Runs a step-by-step tutorial overlay. A persistent singleton masks the screen around a
 * highlighted rectangle, shows a dialog with a bouncing arrow and a hand icon that scales in a
 * loop, and walks through small steps grouped into numbered big steps. Step rows come from
 * DataBase by index. Progress (small step, big step, teaching flag and a done flag per big step)
 * is saved to and loaded from SaveData. Callers show a step with OpenTeachIndex and finish it with
 * CallBackTeach; mask clicks reach OnClick, which finishes the step and opens the next one while
 * the big step stays the same.
 */
using UnityEngine;
using UnityEngine.UI;


public class NoviceGuide : MonoBehaviour
{
    #region 字段
    /// <summary>
    /// The four mask panels around the highlighted rectangle. SetRect sizes them from the canvas
    /// size and the step rectangle, and each one forwards clicks to OnClick.
    /// </summary>
    public Image m_teach_left_down;
    public Image m_teach_left_up;
    public Image m_teach_right_down;
    public Image m_teach_right_up;
    public Image m_isCanTouchImage;
    public Image m_teachInfos;
    public Image m_teachHand;
    /// <summary>
    /// When set in the inspector, Awake marks every big step done and turns teaching off,
    /// overriding any saved progress.
    /// </summary>
    public bool isPassTeach;


    Rect m_rect;
    /// <summary>
    /// True between OpenTeachIndex and CallBackTeach, and blocks a second step from opening while
    /// one is shown.
    /// </summary>
    bool m_is_implement;
    bool m_isTeach = true;
    int m_teachIndex = 1;
    int m_teachBigIndex = 1;
    /// <summary>
    /// One entry per big step, 0 for not done and 1 for done. Code using m_teachBigIndex indexes it
    /// with the big step number minus one.
    /// </summary>
    int[] m_BigStepArray;

    Text m_textInfor;
    Image m_textArraw;
    Canvas canvas;
    TeachData m_teachData;


    int allMove = -1;
    #endregion

    #region 属性
    public static NoviceGuide Instance = null;
    #endregion

     
    #region 方法
    void Awake()
    {
        Instance = this;
        canvas = transform.GetComponent<Canvas>();
        m_textInfor = m_teachInfos.transform.Find("Info").GetComponent<Text>();
        m_textArraw = m_teachInfos.transform.Find("Arraw").GetComponent<Image>();
        m_teachIndex = 1;
        m_teachBigIndex = 1;
        //step数组 默认数组中所有的值都为0
        m_BigStepArray = new int[6];
        for (int i = 0; i < m_BigStepArray.Length; i++)
        {
            m_BigStepArray[i] = 0;
        }
        // Loads after the defaults above, so each saved key replaces its default and a missing key
        // keeps it.
        LoadTeach();
        DontDestroyOnLoad(gameObject);
        if (isPassTeach)
        {
            m_isTeach = false;
            //全部设置为1 就进入不了教学流程了
            for (int i = 0; i < m_BigStepArray.Length; i++)
            {
                m_BigStepArray[i] = 1;
            }
        }
        else {
            m_isTeach = true;
        }
    }
    void Start()
    {
        EventTriggerListener.Get(m_teach_left_down.gameObject).onClick = this.OnClick;
        EventTriggerListener.Get(m_teach_left_up.gameObject).onClick = this.OnClick;
        EventTriggerListener.Get(m_teach_right_down.gameObject).onClick = this.OnClick;
        EventTriggerListener.Get(m_teach_right_up.gameObject).onClick = this.OnClick;
        EventTriggerListener.Get(m_isCanTouchImage.gameObject).onClick = this.OnClick;
        ShowTeach(false);//一上线关闭
        m_isCanTouchImage.gameObject.SetActive(false);//一上线关闭
        //新手流程加载
        m_teachData = DataBase.Instance.GetTeachsDataByIndex(m_teachIndex);

        if (m_isTeach)
        {
            if (m_teachData.isJump == 1)//有跳过 使用下一个大步骤
            {
                if (m_BigStepArray[m_teachBigIndex - 1] == 0)
                {
                    m_BigStepArray[m_teachBigIndex - 1] = 1;
                }
                // When the resumed row is skippable, its big step is marked done and teaching
                // moves to the first row of the next big step, as long as that number does not
                // pass the last big step. Example: resuming with m_teachBigIndex 2 on a row of big
                // step 2 sets m_BigStepArray[1] to 1 and jumps to the first row of big step 3.
                int nextIndex = m_teachData.big_index + 1;
                if (nextIndex <= DataBase.Instance.GetTeachsLastDataWithBigIndex())
                {
                    m_teachIndex = DataBase.Instance.GetTeachsDataByBigIndex(nextIndex)[0].index;
                    m_teachBigIndex = nextIndex;
                }
                // Saves only when this skip leaves no unfinished big step; otherwise the new
                // position stays in memory until the next save.
                if (IsAllStep())
                {
                    m_isTeach = false;
                    SaveTeach();
                }
            }
        }
        //手部指向动作
        TweenManager.SequenceScaleLoop(m_teachHand.rectTransform, 1.2f, 0.5f);
    }

    void Update()
    {
        if (m_teachInfos.gameObject.activeSelf) {
            //向下箭头动画
            float yValue = m_textArraw.rectTransform.anchoredPosition.y;
            // The arrow moves one unit per frame. allMove starts at -1 and falls to -21 over 20
            // frames while the arrow moves down 20 units. It then resets to 1 and climbs past 20
            // while the arrow moves back up.
            if (allMove < 0)
            {
                yValue -= 1;
                allMove--;
                if (allMove < -20)
                {
                    allMove = 1;
                }
            }
            else
            {
                yValue += 1;
                allMove++;
                if (allMove > 20)
                {
                    allMove = -1;
                }
            }
            m_textArraw.rectTransform.anchoredPosition = new Vector2(m_textArraw.rectTransform.anchoredPosition.x, yValue);
        }
    }

    public bool IsTeach() {
        return m_isTeach;
    }
   public void ShowTeach(bool istrue) {
        gameObject.SetActive(istrue);
    }
    public int GetTeachIndex() {
        return m_teachIndex;
    }
    /// <summary>
    /// Casts the 1-based big step number straight to TeachStepType, so the enum values line up with
    /// big step numbers.
    /// </summary>
    public TeachStepType GetBigTeachIndex() {
        if (!m_isTeach)//如果不是教学中 那么就返回为空枚举类型
        {
            return TeachStepType.TEACH_NULL;
        }
        return (TeachStepType)m_teachBigIndex;
    }
    /// <summary>
    /// Takes a zero-based array index, unlike m_teachBigIndex, which is 1-based. An index outside
    /// the array throws.
    /// </summary>
    public bool IsUnusedBigStep(int big_index)
    {
        if (m_BigStepArray[big_index] == 0)//等于0时候即为： 否
        {
            return true;
        }
        return false;
    }
    //用于判断某个小的按钮点击是否是作为教学中的流程
    public bool IsThisTeachIndex(int index)
    {
        if (!m_isTeach)
        {
            return false;
        }
        if (m_teachIndex == index)
        {
            return true;
        }
        return false;
    }

    //打开教学
    public void OpenTeachIndex(int index)
    {
        // Ignored when teaching is off or a step is already on screen, so repeated calls cannot
        // stack steps.
        if (!m_isTeach)
        {
            return ;
        }
        //判断当前教学流程是否已经执行了
        if (m_is_implement)
        {
            return;
        }
        TalkingDataManager.Instance.TeachOnCompleted(index);
            //流程开始了
            m_is_implement = true; 
            ShowTeach(true);
            // m_teachData must be set before SetRect, which reads its isCanTouch flag to place the
            // hand.
            m_teachData = DataBase.Instance.GetTeachsDataByIndex(index);
            m_rect = GetRect(m_teachData.rect_xy, m_teachData.rect_wh);//当前这一步的矩形
            SetRect(m_rect);//设置遮罩
            IsCanTouch(m_teachData.isCanTouch, m_rect);//判断是否可以穿透点击
            SetDialogInfo(m_teachData.dialog_pos, m_teachData.teach_info);
            m_teachBigIndex = m_teachData.big_index;
        m_teachIndex = m_teachData.index;
        
    }

    //点确定后执行
    //回调教学 当获取下一步引导的时候 如果大步骤为跳转 那就保存SAVA
    //不带回调关闭教学
    public void CallBackTeach(int index, System.Action callBack = null)
    {
        // Does nothing unless a step is currently shown, so only the first call after
        // OpenTeachIndex advances the tutorial.
        if (!m_isTeach)
        {
            return;
        }
        if (!m_is_implement)
        {
            return;
        }
        m_is_implement = false;
        ShowTeach(false);
        if (IsAllStep())
        {
            //全部步骤执行完毕了
            m_isTeach = false;
        }
        else
        {
            if (callBack != null)
            {
                callBack();
            }
        }
        //切换到下一步引导
        m_teachIndex++;
        if (m_teachIndex > DataBase.Instance.GetTeachsLastIndex())
        {
            m_teachIndex = DataBase.Instance.GetTeachsLastIndex();
        }
        TeachData nextData = DataBase.Instance.GetTeachsDataByIndex(m_teachIndex);

        //判断大步骤跳转到下一步骤 存储
        if (m_teachBigIndex < nextData.big_index)
        {
            m_BigStepArray[m_teachBigIndex-1] = 1;
            m_teachBigIndex = nextData.big_index;
            SaveTeach();
        }
        //这种要特殊情况处理，防止整个流程只突破一步无法存储数据
        else if (m_teachBigIndex == DataBase.Instance.GetTeachsLastDataWithBigIndex()&&m_teachData.index== DataBase.Instance.GetTeachsLastIndex())
        {
            // Reached on the final row, where the clamp above makes the next row the same row. No
            // big step increase is seen there, so this branch marks the last big step done
            // instead.
            m_BigStepArray[m_teachBigIndex - 1] = 1;
            m_teachBigIndex = nextData.big_index;
            SaveTeach();
        }
        else if (m_teachData.isJump == 1)//有跳过
        {
            // Within one big step, progress is saved only after a row flagged isJump. The saved
            // index is already the following row.
            SaveTeach();
        }

    }
    /// <summary>
    /// Returns true once every entry is nonzero; an empty array also counts as all done.
    /// </summary>
    bool IsAllStep() { 
        for (int i = 0; i < m_BigStepArray.Length; i++)
        {
            if (m_BigStepArray[i] == 0)
            {
                return false;
            }
        }
        return true;
    }
    public void SetRect(Rect rect) {
         float widht= canvas.GetComponent<RectTransform>().sizeDelta.x;
         float height = canvas.GetComponent<RectTransform>().sizeDelta.y;
        // Sizes the panels from the canvas size and the rectangle. Example: a 1080x1920 canvas and
        // rect (100, 800, 200, 100) give left_down 100x800, left_up 300x1120, right_down 980x700
        // and right_up 780x1220.
        m_teach_left_down.GetComponent<RectTransform>().sizeDelta = new Vector2(rect.x, rect.y);
        m_teach_left_up.GetComponent<RectTransform>().sizeDelta = new Vector2(rect.x+rect.width, height - rect.y);
        m_teach_right_down.GetComponent<RectTransform>().sizeDelta = new Vector2(widht - rect.x, rect.y - rect.height);
        m_teach_right_up.GetComponent<RectTransform>().sizeDelta = new Vector2(widht - (rect.x + rect.width), height - rect.y + rect.height);
        if (m_teachData.isCanTouch == 1)
        {
            // The hand goes to x plus half the width and y minus half the height, so rect.y acts
            // as the rectangle's top edge here.
            m_teachHand.rectTransform.anchoredPosition  = new Vector2(rect.x+rect.width/2, rect.y - rect.height/2);
        }
        else {
            m_teachHand.rectTransform.anchoredPosition = new Vector2(0, 0);
        }
    }
    public void IsCanTouch(int isCan,Rect rect) {
        if (isCan == 1)//可以点击
        {
            m_isCanTouchImage.gameObject.SetActive(false);
        }
        else if (isCan == 0)//不可点击
        {
            m_isCanTouchImage.gameObject.SetActive(true);
            m_isCanTouchImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(rect.x,rect.y);
            m_isCanTouchImage.GetComponent<RectTransform>().sizeDelta = new Vector2(rect.width, rect.height);
        }
     }

    public void OnClick(GameObject go)
    {
        if (m_teachData.isCanTouch == 1)
        {
            return;
        }
        // Kept from before CallBackTeach, which may move m_teachBigIndex on to the next big step.
        int big_index = m_teachBigIndex;

        CallBackTeach(m_teachIndex);
        //新手流程加载
        if (m_teachIndex > DataBase.Instance.GetTeachsLastIndex())
        {
            m_teachIndex = DataBase.Instance.GetTeachsLastIndex();
        }
        TeachData nextData = DataBase.Instance.GetTeachsDataByIndex(m_teachIndex);
        //大流程和配置当前点击STEP大流程相同 且当前大流程 未完成
        if (big_index == nextData.big_index && m_BigStepArray[big_index - 1] != 1)
        {
            // Chains straight into the next row only while that row stays in the same unfinished
            // big step; otherwise nothing opens here.
            OpenTeachIndex(m_teachIndex);
        }

    }

    /// <summary>
    /// 获取Rect
    /// </summary>
    /// <param name="rect_xy"></param>
    /// <param name="rect_wh"></param>
    /// <returns></returns>
    public Rect GetRect(string rect_xy,string rect_wh)
    {
        float widht = canvas.GetComponent<RectTransform>().sizeDelta.x;
        float height = canvas.GetComponent<RectTransform>().sizeDelta.y;
        // Scales config coordinates from a 1080 by 1920 layout to the canvas. Example: on a
        // 720x1280 canvas both factors are about 0.667, so "300;900" becomes (200, 600). Each
        // string must hold two integers separated by ';', or parsing throws.
        float offsetX = widht / 1080;
        float offsetY = height / 1920;
        string[] rect_xys = rect_xy.Split(';');
        string[] rect_whs = rect_wh.Split(';');
        int x = System.Convert.ToInt32(rect_xys[0]);
        int y = System.Convert.ToInt32(rect_xys[1]);
        int w = System.Convert.ToInt32(rect_whs[0]);
        int h = System.Convert.ToInt32(rect_whs[1]);
        Rect rect = new Rect(x*offsetX, y*offsetY, w*offsetX, h*offsetY);
        return rect;
    }
    public Rect GetRect() {
        return m_rect;
    }
    public void SetDialogInfo(string dialog_xy,string info) {
        string[] xy = dialog_xy.Split(';');
        int posX = System.Convert.ToInt32(xy[0]);
        int posY = System.Convert.ToInt32(xy[1]);
        m_teachInfos.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX,posY);
        m_textInfor.text = info;
    }

    /// <summary>
    /// 存储某个流程进度
    /// </summary>
    /// <param name="big_index"></param>
    public void SaveBigStepArray(int big_index) {
        m_BigStepArray[big_index] = 1;
        SaveData.SetIntArray("NoviceGuide_StepArray", m_BigStepArray);
    }

    /// <summary>
    /// 存储教学信息
    /// </summary>
    void SaveTeach()
    {
         SaveData.SetInt("NoviceGuide_Teach",m_teachIndex);
         SaveData.SetBool("NoviceGuide_IsTeach", m_isTeach);
         SaveData.SetInt("NoviceGuide_BigTeach", m_teachBigIndex);
         SaveData.SetIntArray("NoviceGuide_StepArray", m_BigStepArray);
    }
    void LoadTeach()
    {
        if (SaveData.HasKey("NoviceGuide_Teach"))
        {
           m_teachIndex= SaveData.GetInt("NoviceGuide_Teach");
        }
        if (SaveData.HasKey("NoviceGuide_IsTeach"))
        {
            m_isTeach = SaveData.GetBool("NoviceGuide_IsTeach");
        }
        if (SaveData.HasKey("NoviceGuide_BigTeach"))
        {
            m_teachBigIndex = SaveData.GetInt("NoviceGuide_BigTeach");
        }
        if (SaveData.HasKey("NoviceGuide_StepArray"))
        {
            m_BigStepArray = SaveData.GetIntArray("NoviceGuide_StepArray");
        }
       

    }
    #endregion
}
