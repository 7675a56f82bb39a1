// Stands in for DOTween's shortcut tweens on engine and UI objects and its tween settings.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = delay; return t; }
        // true: runs on unscaled time.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        // Turns a path tween's target to face its way along the path.
        public static T SetLookAt<T>(this T t, float lookAhead) where T : Tweener { t.lookAt = true; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Float(object target, System.Func<float> get, System.Action<float> set, float end, float d)
            => DOTween.To(target, () => new Vector3(get(), 0, 0), v => set(v.x), new Vector3(end, 0, 0), d);

        // A tween of a 0..1 fraction: capture reads the target at start, apply lays it out.
        static Tweener Fraction(object target, System.Action capture, System.Action<float> apply, float d)
            => DOTween.To(target, () => { capture(); return Vector3.zero; }, v => apply(v.x), Vector3.right, d);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
            => DOTween.To(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
            => Float(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue, duration);
        public static Tweener DOMoveZ(this Transform t, float endValue, float duration)
            => Float(t, () => t.position.z, z => t.position = new Vector3(t.position.x, t.position.y, z), endValue, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
            => DOTween.To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
            => Float(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), endValue, duration);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
            => Float(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => DOTween.To(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
            => DOTween.To(t, () => new Vector3(t.anchoredPosition.x, t.anchoredPosition.y, 0), v => t.anchoredPosition = new Vector2(v.x, v.y),
                new Vector3(endValue.x, endValue.y, 0), duration);

        public static Tweener DOFade(this Image target, float endValue, float duration)
            => Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        public static Tweener DOFade(this Text target, float endValue, float duration)
            => Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, false, endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, true, endValue, duration, mode);

        // Fast turns the short way to the euler end; WorldAxisAdd turns by the euler amount about the world axes.
        static Tweener Rotate(Transform t, bool local, Vector3 end, float duration, RotateMode mode)
        {
            Quaternion q0 = Quaternion.identity;
            return Fraction(t, () => q0 = local ? t.localRotation : t.rotation, f =>
            {
                Quaternion q = mode == RotateMode.WorldAxisAdd ? Quaternion.Euler(end * f) * q0 : Quaternion.Slerp(q0, Quaternion.Euler(end), f);
                if (local) t.localRotation = q; else t.rotation = q;
            }, duration);
        }

        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration)
        {
            Quaternion q0 = Quaternion.identity;
            return Fraction(t, () => q0 = t.rotation, f => t.rotation = Quaternion.Slerp(q0, endValue, f), duration);
        }

        // Moves to endValue in numJumps hops that each rise jumpPower above the straight line.
        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // DOTween's DOLocalJump returns a Sequence and also takes a snapping flag. This stub
            // returns a single Tweener, so only Tweener calls can be chained on the result.
            Vector3 p0 = Vector3.zero;
            return Fraction(t, () => p0 = t.localPosition, f =>
            {
                float s = f * numJumps % 1;
                t.localPosition = p0 + (endValue - p0) * f + Vector3.up * (jumpPower * 4 * s * (1 - s));
            }, duration);
        }

        // Moves along the polyline from the current position through the waypoints at an even speed.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            // The pathType argument is never read, and PathType here holds only Linear, so every
            // path is a straight polyline. DOTween can also draw curved paths, such as CatmullRom.
            Vector3[] pts = null;
            float[] len = null;
            Tweener tw = null;
            tw = Fraction(t, () =>
            {
                pts = new Vector3[path.Length + 1];
                pts[0] = t.position;
                path.CopyTo(pts, 1);
                len = new float[pts.Length];
                for (int i = 1; i < pts.Length; i++) len[i] = len[i - 1] + (pts[i] - pts[i - 1]).magnitude;
            }, f =>
            {
                float d = f * len[len.Length - 1];
                int i = 1;
                while (i < pts.Length - 1 && len[i] < d) i++;
                float seg = len[i] - len[i - 1];
                Vector3 dir = pts[i] - pts[i - 1];
                t.position = pts[i - 1] + dir * (seg > 0 ? (d - len[i - 1]) / seg : 1);
                // The lookAhead given to SetLookAt is ignored in this stub: the target faces along
                // the segment it is on. DOTween instead aims the target at a point that far ahead
                // along the path.
                if (tw.lookAt && dir.sqrMagnitude > 0) t.rotation = Quaternion.LookRotation(dir);
            }, duration);
            return tw;
        }

        // Shakes the camera's local position through random offsets (randomness is not modelled)
        // that start and end at zero and, with fadeOut, shrink over time.
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Transform t = target.transform;
            int n = Mathf.Max(2, (int)(vibrato * duration));
            Vector3[] pts = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
                pts[i] = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * (strength * (fadeOut ? 1 - (float)i / n : 1));
            Vector3 p0 = Vector3.zero;
            return Fraction(target, () => p0 = t.localPosition, f =>
            {
                float k = f * n;
                int i = Mathf.Min((int)k, n - 1);
                t.localPosition = p0 + pts[i] + (pts[i + 1] - pts[i]) * (k - i);
            }, duration).SetEase(Ease.Linear);
        }
    }
}
