using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 计时器: callbacks after some seconds of game (scaled) time, once or repeating. They run on the
/// frame loop from a hidden kept object made on first use; ids start at 1.
/// </summary>
public static class TimerManager
{
    class TimerEvent
    {
        public int id;
        public Action callback;
        public float interval;
        public float remain;
        public bool repeat;
        public bool removed;
    }

    class TimerRunner : MonoBehaviour
    {
        public readonly List<TimerEvent> timers = new List<TimerEvent>();

        void Update()
        {
            foreach (TimerEvent t in timers.ToArray())
            {
                if (t.removed)
                    continue;
                t.remain -= Time.deltaTime;
                if (t.remain > 0)
                    continue;
                if (t.repeat)
                    t.remain += t.interval;
                else
                    Remove(t);
                t.callback();
            }
        }

        public void Remove(TimerEvent t)
        {
            t.removed = true;
            timers.Remove(t);
        }
    }

    static TimerRunner s_runner;
    static int s_nextId = 1;

    static TimerRunner Runner
    {
        get
        {
            if (s_runner == null)
            {
                GameObject go = new GameObject("TimerManager");
                GameObject.DontDestroyOnLoad(go);
                s_runner = go.AddComponent<TimerRunner>();
            }
            return s_runner;
        }
    }

    static TimerEvent Find(int id)
    {
        if (s_runner == null)
            return null;
        return s_runner.timers.Find(t => t.id == id);
    }

    public static int CreateTimerEvent(Action callback, float seconds, bool repeat)
    {
        TimerEvent t = new TimerEvent { id = s_nextId++, callback = callback, interval = seconds, remain = seconds, repeat = repeat };
        Runner.timers.Add(t);
        return t.id;
    }

    public static void RemoveTimerEvent(int id)
    {
        TimerEvent t = Find(id);
        if (t != null)
            s_runner.Remove(t);
    }

    /// <summary> Whole seconds left (rounded up), -1 when there is no such timer </summary>
    public static int GetRunTimerEvent(int id)
    {
        TimerEvent t = Find(id);
        return t == null ? -1 : Mathf.CeilToInt(t.remain);
    }

    /// <summary> Sets the seconds left of a timer </summary>
    public static void ModifyTimerEvent(int id, int seconds)
    {
        TimerEvent t = Find(id);
        if (t != null)
            t.remain = seconds;
    }
}
