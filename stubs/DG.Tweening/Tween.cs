// Stands in for DOTween's core: tweens, sequences and the per-frame update that advances them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween has many more eases than these six. OutQuad, which is the default ease here as in
    /// DOTween, is handled by Evaluate's default branch, f*(2-f).
    /// </summary>
    public enum Ease { Linear, OutQuad, InOutQuad, OutCubic, OutElastic, OutBounce }
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween's RotateMode also has FastBeyond360 and LocalAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, WorldAxisAdd }
    public enum PathType { Linear }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, delayLeft, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool independent, autoKill = true, playing = true, backwards, started, complete, killed, sequenced;
        internal TweenCallback onComplete;

        public float Delay() => delay;

        // Sets the target as it is at time p of the current loop.
        internal abstract void Render(float p);
        internal virtual void Startup() { }
        internal virtual void Rewind() => Render(0);
        internal virtual bool TargetGone() => target as UnityEngine.Object == null;
        internal virtual void Kill() => killed = true;

        internal void Advance(float dt)
        {
            if (!playing || killed) return;
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            if (!started) { started = true; Startup(); }
            if (backwards)
            {
                position = Mathf.Max(0, position - dt);
                Render(position);
                if (position > 0) return;
                playing = false;
                if (autoKill) Kill();
                return;
            }
            position += dt;
            while (position >= duration)
            {
                if (duration <= 0 || loops >= 0 && completedLoops + 1 >= loops)
                {
                    position = duration;
                    Render(duration);
                    complete = true;
                    playing = false;
                    onComplete?.Invoke();
                    // A callback may have restarted or reversed the tween.
                    if (complete && autoKill) Kill();
                    return;
                }
                completedLoops++;
                position -= duration;
                if (loopType == LoopType.Restart) Rewind();
            }
            Render(position);
        }

        public void Restart(bool includeDelay = true)
        {
            if (killed) return;
            if (!started) { started = true; Startup(); }
            position = 0;
            completedLoops = 0;
            backwards = complete = false;
            playing = true;
            delayLeft = includeDelay ? delay : 0;
            Rewind();
        }

        public void PlayBackwards()
        {
            if (killed) return;
            backwards = playing = true;
            complete = false;
        }

        internal static float Evaluate(Ease ease, float f)
        {
            switch (ease)
            {
                case Ease.Linear: return f;
                case Ease.InOutQuad: return f < 0.5f ? 2 * f * f : 1 - 2 * (1 - f) * (1 - f);
                case Ease.OutCubic: return 1 - (1 - f) * (1 - f) * (1 - f);
                case Ease.OutElastic:
                    return f <= 0 || f >= 1 ? f : Mathf.Pow(2, -10 * f) * Mathf.Sin((f * 10 - 0.75f) * (2 * Mathf.PI / 3)) + 1;
                case Ease.OutBounce:
                    if (f < 1 / 2.75f) return 7.5625f * f * f;
                    if (f < 2 / 2.75f) { f -= 1.5f / 2.75f; return 7.5625f * f * f + 0.75f; }
                    if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return 7.5625f * f * f + 0.9375f; }
                    f -= 2.625f / 2.75f;
                    return 7.5625f * f * f + 0.984375f;
                default: return f * (2 - f);
            }
        }
    }

    // A tween of one value (a Vector3; floats ride in x) from where the target stands when it starts.
    public class Tweener : Tween
    {
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 from, to;
        internal bool lookAt;

        internal override void Startup() => from = getter();

        internal override void Render(float p)
        {
            float f = duration > 0 ? p / duration : 1;
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) f = 1 - f;
            setter(from + (to - from) * Evaluate(ease, f));
        }

        // A new end; with snapStartValue the tween starts over from the target's current value.
        public Tweener ChangeEndValue(Vector3 newEndValue, bool snapStartValue)
        {
            if (killed) return this;
            to = newEndValue;
            if (snapStartValue) { from = getter(); started = true; }
            position = 0;
            completedLoops = 0;
            return this;
        }
    }

    /// <summary>
    /// This stub's Sequence has only Append. DOTween's Sequence also offers Join, Insert, Prepend,
    /// and interval and callback steps.
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> m_items = new List<Tween>();
        readonly List<float> m_at = new List<float>();

        public Sequence Append(Tween t)
        {
            t.sequenced = true;
            m_items.Add(t);
            m_at.Add(duration);
            // Only one loop of the appended tween is timed and rendered, whereas DOTween gives a
            // nested tween all its loops.
            duration += t.duration;
            return this;
        }

        internal override void Render(float p)
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                Tween t = m_items[i];
                float local = p - m_at[i];
                if (local < 0 || t.complete) continue;
                if (!t.started) { t.started = true; t.Startup(); }
                t.Render(Mathf.Min(local, t.duration));
                if (local >= t.duration) { t.complete = true; t.onComplete?.Invoke(); }
            }
        }

        internal override void Rewind()
        {
            for (int i = m_items.Count - 1; i >= 0; i--)
            {
                if (m_items[i].started) m_items[i].Render(0);
                m_items[i].complete = false;
            }
        }

        internal override bool TargetGone() => m_items.Exists(t => t.TargetGone());

        internal override void Kill()
        {
            killed = true;
            foreach (Tween t in m_items) t.Kill();
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            s_tweens.Add(s);
            return s;
        }

        internal static Tweener To(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 to, float duration)
        {
            Tweener t = new Tweener { target = target, getter = getter, setter = setter, to = to, duration = duration };
            s_tweens.Add(t);
            return t;
        }

        public static bool IsTweening(object target)
        {
            foreach (Tween t in s_tweens)
                if (!t.killed && t.target == target) return true;
            return false;
        }

        // Called by the frame loop once per frame, after LateUpdate.
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // In DOTween, ManualUpdate advances only tweens set to UpdateType.Manual. In this stub
            // it is the only thing that advances any tween, so without the frame loop's call
            // nothing moves.
            foreach (Tween t in s_tweens.ToArray())
            {
                if (t.killed || t.sequenced) continue;
                try
                {
                    if (t.TargetGone()) t.Kill();
                    else t.Advance(t.independent ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
            s_tweens.RemoveAll(t => t.killed);
        }
    }
}
