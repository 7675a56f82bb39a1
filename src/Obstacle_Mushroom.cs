/*
 * Runs a mushroom obstacle. When the player first comes within warning_range, it plays
 * defaultAnima and starts a repeating timer, and CoolDown hides the object after continueTime /
 * 1000 calls. OnDisable cancels the timer and clears isEnter, so a reused object can trigger
 * again.
 */
using UnityEngine;

public class Obstacle_Mushroom : ObstacleBase
{
	private int timerID = -1;
    public bool isEnter = false;
    private float runIndex;
    private int currentSeconds;
    private void Start()
    {
    }

    public override void Born(ObstacleData dt, Transform trs, Vector3 pos, Vector3 dir)
    {
        base.Born(dt, trs, pos, dir);
        pos.y = 0;
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        if (timerID != -1)
        {
            TimerManager.RemoveTimerEvent(timerID);
        }
        timerID = -1;
        currentSeconds = 0;
        isUse = false;
        isEnter = false;
    }

    private void Update()
    {
        // isEnter limits this to once per activation, so only one timer is created.
        if (!isEnter && PlayerManager.instance && data != null&& Vector3.Distance(transform.position , PlayerManager.instance.transform.position) <= data.warning_range)
        {
            MushroomEnter();
        }
    }

    private void MushroomEnter()
    {
        isEnter = true;
        defaultAnima.Play();
        StartCoolDown();
    }

    #region   蘑菇模块

    public void StartCoolDown()
    {
        currentSeconds = 0;
        timerID = TimerManager.CreateTimerEvent(CoolDown, 1, true);
    }

    private void CoolDown()
    {
        currentSeconds++;
        // For example, a continueTime of 5000 hides the object on the fifth call.
        if (currentSeconds >= data.continueTime / 1000)
        {
            if (timerID != -1)
            {
                TimerManager.RemoveTimerEvent(timerID);
                currentSeconds = 0;
                timerID = -1;
                isUse = false;
                gameObject.SetActive(false);
            }
        }
    }    
    #endregion
    
    #region  碰到效果

    /// <summary>
    /// Called by PlayerTrigger on contact; the body does nothing.
    /// </summary>
    public void OnTriggered()
    {
    }

    #endregion

    public Animation defaultAnima;
}
