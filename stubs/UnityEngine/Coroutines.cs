// Stand-in for Unity's coroutines, yield instructions, Invoke and Time, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// The frame loop has no case for this: the routine resumes like yield null on the next frame
    /// after Update, not right after a physics step as in Unity.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_until;
        public WaitForSecondsRealtime(float time) { m_until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < m_until;
    }

    public class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal IEnumerator m_routine;
        internal object m_wait;
        internal float m_until;
        internal int m_frame;
        internal bool m_done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Finish()
        {
            progress = 1; isDone = true;
            completed?.Invoke(this);
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_all = new List<Coroutine>();

        internal static void Clear() => s_all.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_owner = owner, m_routine = routine };
            co.m_stack.Push(routine);
            s_all.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co, IEnumerator routine)
        {
            foreach (Coroutine c in s_all.ToArray())
                if (c.m_owner == owner && (co == null && routine == null || c == co || c.m_routine == routine)) Finish(c);
        }
        internal static void StopAll(MonoBehaviour owner) => Stop(owner, null, null);
        static void Finish(Coroutine co) { co.m_done = true; s_all.Remove(co); }

        // Runs the routine to its next yield, starting nested routines at once.
        static void Step(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.m_stack.Push(nested); continue; }
                co.m_wait = y;
                co.m_frame = Time.frameCount;
                if (y is WaitForSeconds w) co.m_until = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.m_frame >= Time.frameCount) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= co.m_until;
                case Coroutine c: return c.m_done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }

        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in s_all.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner == null || !co.m_owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour mb; public string method; public float time, repeat; }
        static readonly List<Entry> s_all = new List<Entry>();

        internal static void Clear() => s_all.Clear();
        internal static void Add(MonoBehaviour mb, string method, float time, float repeat) =>
            s_all.Add(new Entry { mb = mb, method = method, time = Time.time + time, repeat = repeat });
        internal static void Cancel(MonoBehaviour mb, string method) =>
            s_all.RemoveAll(e => e.mb == (object)mb && (method == null || e.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) =>
            s_all.Any(e => e.mb == (object)mb && (method == null || e.method == method));
        internal static void Run()
        {
            foreach (Entry e in s_all.ToArray())
            {
                if (!s_all.Contains(e) || Time.time < e.time) continue;
                if (e.repeat > 0) e.time += e.repeat; else s_all.Remove(e);
                if (e.mb) Engine.Call(e.mb, e.method);
                else s_all.Remove(e);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get => s_inFixed ? fixedDeltaTime : s_delta; private set => s_delta = value; }
        static float s_delta;
        static bool s_inFixed;
        internal static void InFixedStep(bool on) => s_inFixed = on;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Equal to deltaTime here; Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeSinceLevelLoad => time - s_levelLoad;
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        static float s_levelLoad;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            // Grows by the frame's unscaled dt rather than by the wall clock as in Unity, so
            // WaitForSecondsRealtime counts simulated time.
            realtimeSinceStartup += dt;
            frameCount++;
        }
        internal static void LevelLoaded() => s_levelLoad = time;
        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = s_levelLoad = 0;
            timeScale = 1; frameCount = 0;
        }
    }
}
