/*
 * Runs a timer that counts up from zero to a trigger time or down from a start value to zero,
 * moved only when the caller invokes Update with a frame delta or UpdateNoScale, which measures
 * real time itself. Start arms it and stores the tick callback. Once the count passes the trigger,
 * the timer stops and calls tick one time. Stop, Continue, Restart and Reset change the running
 * flag and the count between updates. The three formatters render the count, rounded to whole
 * seconds, as text.
 */
using UnityEngine;
using System;

//倒计时管理类 可更改倒计时时间
public class MyTimer  {

    /// <summary>
    /// Starts false, so no update moves the count until Start, Continue or Restart sets it.
    /// </summary>
    private bool m_isRunning;                     //计时器运行开关
    private bool m_isAdd;                         //正/倒计时
    private float m_curTime;                      //当前时间
    private float m_triggerTime;                  //指定时时间
    private float m_startTime;                    //起始时间
    /// <summary>
    /// Real-time stamp of the last UpdateNoScale call, or of Start, used to measure the next
    /// interval; Update ignores it.
    /// </summary>
    public float m_lastTime;
    public EventHandler tick;                     //事件Tick

    public delegate void EventHandler();//声明委托类型

    /// <summary>
    /// 倒计时管理构造
    /// </summary>
    /// <param name="_second">触发时间</param>
    /// <param name="_isAdd">正/倒计时</param>
    public MyTimer(float _second , bool _isAdd = false)
    {
        this.m_isAdd = _isAdd;

        // Count-up runs from 0 to _second and countdown from _second to 0, so the update code only
        // flips which way it compares.
        if(_isAdd)
        {
            this.m_curTime = 0;                 //< 正计时  0s
            this.m_triggerTime = _second;       //< 正计时  xs
        }
        else
        {
            this.m_curTime = _second;                  //倒计时时  xs
            this.m_triggerTime = 0;                      //倒计时时 0s
        }
        this.m_startTime = this.m_curTime;
    }

    public void Start(EventHandler _tick)
    {
        this.m_isRunning = true;

        // A null callback keeps any tick set earlier.
        if(_tick != null)
        {
            this.tick = _tick;
        }

        // Seeds the baseline so the first UpdateNoScale measures only the time since Start.
        m_lastTime = Time.realtimeSinceStartup;
    }

    public void Update(float deltaTime)
    {
        if (this.m_isRunning)
        {
            if (m_isAdd)
            {
                this.m_curTime += deltaTime;            //计数器累加
                // The test is strict: with trigger 3 and deltas of exactly 1, the count reaches 3
                // on the third update and fires on the fourth, at 4.
                if (this.m_curTime > this.m_triggerTime)  //> 触发时间时:计时器停止
                {
                    // Stopping before the callback makes tick fire once, and a tick handler may
                    // call Restart or Continue to run the timer again.
                    this.m_isRunning = false;

                    if (this.tick != null)
                    {
                        this.tick();
                    }
                }
            }
            else
            {
                this.m_curTime -= deltaTime;             //计数器递减
                if (this.m_curTime < this.m_triggerTime) //< 触发时间时:计时器停止
                {
                    this.m_isRunning = false;
                    if (this.tick != null)
                    {
                        this.tick();
                    }
                }
            }
        }
    }


    public void UpdateNoScale()
    {
        // Interval since the previous call or since Start, taken from realtimeSinceStartup so it
        // ignores Time.timeScale.
        float deltaTime = Time.realtimeSinceStartup - m_lastTime;
        if (this.m_isRunning)
        {
            if (m_isAdd)
            {
                this.m_curTime += deltaTime;            //计数器累加
                if (this.m_curTime > this.m_triggerTime)  //> 触发时间时:计时器停止
                {
                    this.m_isRunning = false;

                    if (this.tick != null)
                    {
                        this.tick();
                    }
                }
            }
            else
            {
                this.m_curTime -= deltaTime;             //计数器递减
                if (this.m_curTime < this.m_triggerTime) //< 触发时间时:计时器停止
                {
                    this.m_isRunning = false;
                    if (this.tick != null)
                    {
                        this.tick();
                    }
                }
            }
        }
        // Refreshed even while stopped, so a pause is not counted if this keeps being called,
        // while a gap with no calls is added in full on the next one.
        m_lastTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    ///  停止计时器
    /// </summary>
    public void Stop()
    {
        this.m_isRunning = false;
    }


    /// <summary>
    /// 继续计时器
    /// </summary>
    public void Continue()
    {
        this.m_isRunning = true;
    }


    /// <summary>
    /// 重新开始计时器
    /// </summary>
    public void Restart()
    {
        this.m_isRunning = true;
        this.m_curTime = this.m_startTime;
    }


    /// <summary>
    /// 重置倒计时事件
    /// </summary>
    public void Reset()
    {
        this.m_isRunning = false;
        this.m_curTime = this.m_startTime;
        // Clears the callback too, so Start must be given a new one before tick can fire again;
        // the trigger time is kept.
        this.tick = null;
    }


    /// <summary>
    /// 设置当前时间
    /// </summary>
    /// <param name="time">重新设置当前时间(单位:s秒)</param>
    public void SetCurTime(float time)
    {
        this.m_curTime = time;
    }


    /// <summary>
    /// 重置倒计时时间
    /// </summary>
    /// <param name="second">重新设置倒计时时间(单位:s秒)</param>
    public void ResetTriggerTime(float second)
    {
        // Does not restart a timer that has already fired; Continue is needed for the new trigger
        // to be reached.
        this.m_triggerTime = second;
    }


    /// <summary>
    /// 获取当前时间
    /// </summary>
    /// <returns>当前时间(秒)</returns>
    public int GetCurTime()
    {
        // Convert.ToInt32 rounds to the nearest whole number with halves to even, so 2.5 gives 2
        // and 3.5 gives 4.
        return System.Convert.ToInt32(m_curTime);
    }


    /// <summary>
    /// 获取时/分/秒
    /// </summary>
    /// <returns>时/分/秒(hh:mm:ss)</returns>
    public string GetTime_HMS()
    {
        string strTime = string.Empty;


        // TimeSpan.Hours leaves out whole days, so 90000 seconds shows as 01:00:00.
        TimeSpan timeSpan = new TimeSpan(0, 0, System.Convert.ToInt32(m_curTime));

        int hour = timeSpan.Hours;
        int minute = timeSpan.Minutes;
        int second = timeSpan.Seconds;

        string strHour = (hour < 10) ? ("0" + hour.ToString()) : hour.ToString();
        string strMinute = (minute < 10) ? ("0" + minute.ToString()) : minute.ToString();
        string strSecond = (second < 10) ? ("0" + second.ToString()) : second.ToString();

        strTime = strHour + ":" + strMinute + ":" + strSecond;

        return strTime;
    }


    /// <summary>
    /// 获取分/秒
    /// </summary>
    /// <returns>分/秒(mm:ss)</returns>
    public string GetTime_MS()
    {
        string strTime = string.Empty;

        // Hours are dropped: 3725 seconds gives 02:05.
        TimeSpan timeSpan = new TimeSpan(0, 0, System.Convert.ToInt32(m_curTime));


        int minute = timeSpan.Minutes;
        int second = timeSpan.Seconds;

        string strMinute = (minute < 10) ? ("0" + minute.ToString()) : minute.ToString();
        string strSecond = (second < 10) ? ("0" + second.ToString()) : second.ToString();

        strTime = strMinute + ":" + strSecond;

        return strTime;
    }

    public string GetTime()
    {
        string strTime = string.Empty;


        TimeSpan timeSpan = new TimeSpan(0, 0, System.Convert.ToInt32(m_curTime));

        int hour = timeSpan.Hours;
        int minute = timeSpan.Minutes;
        int second = timeSpan.Seconds;

        string strHour = (hour < 10) ? ("0" + hour.ToString()) : hour.ToString();
        string strMinute = (minute < 10) ? ("0" + minute.ToString()) : minute.ToString();
        string strSecond = (second < 10) ? ("0" + second.ToString()) : second.ToString();

        // Same fields as GetTime_HMS, with Chinese hour, minute and second markers in place of
        // colons.
        strTime = strHour + "时" + strMinute + "分" + strSecond + "秒";

        return strTime;
    }
}
