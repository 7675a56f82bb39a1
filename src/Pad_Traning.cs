/*
 * Drives the training HUD. StartReadyGo plays a "Ready" fade, a countdown and a "Go" fade while
 * blocking input and skills. When "Go" finishes it restores them, sets the thief's speed and
 * starts the play timer, whose expiry shows the result pad. Update advances both timers, updates
 * the countdown digits, time and coin labels, and shows the result pad once distance reaches
 * tr_distanceLimit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pad_Traning : PadBase
{
    private GameObject ReadyGo;
    private Image ready;
    private Text cd;
    private Image go;
    private MyTimer m_readyTime;
    /// <summary>
    /// True during the ready sequence; while it is set, the play timer is neither advanced nor
    /// displayed.
    /// </summary>
    private bool isReadyGo = false;

    private MyTimer m_playGameTimer = null;
    private Text PlayGameTime;
    private Text CoinNum;
	/// <summary>
	/// Guards only the distance path, so the result pad is shown by distance at most once per
	/// enable; the timer expiry calls ShowPad separately.
	/// </summary>
	bool isShowCalc = false;

    MonsterThief thiefScript = null;

    protected override void Awake()
    {
        ReadyGo = transform.Find("ReadyGo").gameObject;
        ready = ReadyGo.transform.Find("Ready").GetComponent<Image>();
        cd = ReadyGo.transform.Find("CD").GetComponent<Text>();
        go = ReadyGo.transform.Find("Go").GetComponent<Image>();

        PlayGameTime = transform.Find("PlayGameTime").GetComponent<Text>();
        CoinNum = transform.Find("CoinBackGround").Find("Value").GetComponent<Text>();
    }

    protected override void OnEnable()
    {
        isShowCalc = false;
        // Rebuilt on each enable, so a re-shown HUD starts from the full tr_timeLimit.
        m_playGameTimer = new MyTimer(DataBase.Instance.GetGameParams().tr_timeLimit);
    }
	protected override void OnDisable()
	{
        m_playGameTimer = null;
	}

    protected override void Start()
	{
        int curMaxTime = DataBase.Instance.GetGameParams().tr_timeLimit;
        m_playGameTimer = new MyTimer(curMaxTime);
	}

    protected override void Update()
    {
        // Fetched lazily because PlayerManager may not exist yet; the countdown callback calls
        // thiefScript, so it must be set by the time the countdown ends.
        if (thiefScript == null && PlayerManager.instance)
        {
            thiefScript = PlayerManager.instance.thiefScript;
        }
        if(m_readyTime != null)
        {
            m_readyTime.Update(Time.deltaTime);
            if (cd.gameObject.activeSelf)
            {
                // Plays the tick sound only when the displayed number changes, once per step
                // rather than every frame.
                if (cd.text != m_readyTime.GetCurTime().ToString())
                {
                    AudioManager.Instance.SoundPlay("sound_countdown_loop");
                }
                cd.text = m_readyTime.GetCurTime().ToString();
            }
        }

        if (m_playGameTimer != null && isReadyGo == false)
        {
            m_playGameTimer.Update(Time.deltaTime);
            if(PlayGameTime && m_playGameTimer != null)
            {
                PlayGameTime.text = m_playGameTimer.GetTime_MS();
            }
        }
        UpdateThingsValue();
		GetMaxDistance();
	}

    public void StartReadyGo()
    {
        isReadyGo = true;
        ReadyGo.SetActive(true);
        PlayerManager.instance.isReleaseSkill = true;
        TouchController.isEnableInput = false;
        // A 3-step countdown with a 1.0 trigger interval drives the CD digits; Update advances it
        // only while it is non-null.
        m_readyTime = new MyTimer(3f,false);
        m_readyTime.ResetTriggerTime(1.0f);
        ready.DOFade(1f, 1f).OnComplete(() =>
        {
            ready.gameObject.SetActive(false);
            cd.gameObject.SetActive(true);
            m_readyTime.Start(()=>
            {
                AudioManager.Instance.SoundPlay("sound_countdown_end");
                cd.gameObject.SetActive(false);
                go.gameObject.SetActive(true);
                thiefScript.StartMove();
                go.DOFade(1f, 1f).OnComplete(() =>
                {
                    PlayerManager.instance.isReleaseSkill = false;
                    TouchController.isEnableInput = true;
                    ReadyGo.SetActive(false);
                    isReadyGo = false;
                    StartPlayTime();
                    go.gameObject.SetActive(false);
                    thiefScript.SetSpeed(GameManager.Instance.gameAttribute.currentSpeed);
                });
                // Nulled inside the countdown callback so that Update stops advancing it, while
                // the "Go" fade continues on its own.
                m_readyTime = null;
            });
       });
    }

    public void StartPlayTime()
    {
        m_playGameTimer.Start(() => {
            Pad_GamePlay.Instance.UI_Calc.ShowPad();
        });
    }


    private void UpdateThingsValue()
    {
        CoinNum.text = MyMath.ThousandsFormat(GlobalData.FoodProp);
    }


	private void GetMaxDistance()
	{         
        int maxDistance = DataBase.Instance.GetGameParams().tr_distanceLimit;
		if(GlobalData.Distance >= maxDistance && isShowCalc == false)
		{
			Pad_GamePlay.Instance.UI_Calc.ShowPad();
			// Set after the first call so that later frames beyond the limit do not reopen the
			// pad.
			isShowCalc = true ;		
		}
	}
}
