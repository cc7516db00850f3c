// Stand-in for DOTween (DG.Tweening): real tweens over Time.deltaTime, run by a hidden updater
// object made on first use. Only the members the scripts call; every ease runs linearly.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal object target, id;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal Func<Action<float>> begin;   // takes the start value when the tween starts, and returns how to apply a fraction
        Action<float> apply;

        public Tween SetLoops(int count, LoopType type = LoopType.Restart)
        {
            loops = count == -1 || count == int.MaxValue ? -1 : Math.Max(count, 1);
            loopType = type;
            return this;
        }
        /// <summary>
        /// The ease is ignored and every tween moves linearly, unlike DOTween, which shapes the
        /// progress by the ease (OutQuad by default).
        /// </summary>
        public Tween SetEase(Ease ease) { return this; }
        public Tween SetEase(Ease ease, float overshoot) { return this; }
        public Tween SetDelay(float seconds) { delay = seconds; return this; }
        public Tween SetId(object tweenId) { id = tweenId; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        float End { get { return loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f; } }

        /// <summary>Advances the tween; true when it has finished.</summary>
        internal bool Advance(float dt)
        {
            if (target is UnityEngine.Object o && !o) return true;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (apply == null) apply = begin();
            float t = elapsed - delay;
            int loop = duration > 0 ? (int)(t / duration) : int.MaxValue;
            if (loops != -1 && loop >= loops)
            {
                apply(End);
                if (onComplete != null) onComplete();
                return true;
            }
            float frac = (t - loop * duration) / duration;
            apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - frac : frac);
            return false;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static GameObject updater;

        sealed class Updater : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in tweens.ToList())
                    if (tweens.Contains(t) && t.Advance(Time.deltaTime)) tweens.Remove(t);
            }
        }

        internal static Tween Add(object target, float duration, Func<Action<float>> begin)
        {
            if (!updater)
            {
                updater = new GameObject("[DOTween]") { hidden = true };
                UnityEngine.Object.DontDestroyOnLoad(updater);
                updater.AddComponent<Updater>();
            }
            var tween = new Tween { target = target, duration = duration, begin = begin };
            tweens.Add(tween);
            return tween;
        }

        public static Tween To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(null, duration, () => { var from = getter(); return f => setter(Color.LerpUnclamped(from, endValue, f)); });
        }

        /// <summary>Kills the tweens with this target or id.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            // The complete argument is ignored, so killed tweens stop where they are; DOTween with
            // complete set to true first sends them to their end values and runs OnComplete.
            var hit = tweens.Where(t => Equals(t.target, targetOrId) || Equals(t.id, targetOrId)).ToList();
            foreach (var t in hit) tweens.Remove(t);
            return hit.Count;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Add(t, duration, () => { var from = t.localPosition; return f => t.localPosition = Vector3.LerpUnclamped(from, endValue, f); });
        }

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Add(t, duration, () => { var from = t.localScale; return f => t.localScale = Vector3.LerpUnclamped(from, endValue, f); });
        }

        public static Tween DOScaleX(this Transform t, float endValue, float duration)
        {
            return DOTween.Add(t, duration, () => { float from = t.localScale.x; return f => t.localScale = new Vector3(from + (endValue - from) * f, t.localScale.y, t.localScale.z); });
        }

        public static Tween DOScaleY(this Transform t, float endValue, float duration)
        {
            return DOTween.Add(t, duration, () => { float from = t.localScale.y; return f => t.localScale = new Vector3(t.localScale.x, from + (endValue - from) * f, t.localScale.z); });
        }

        public static Tween DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The rotate mode is ignored and the Euler angles are lerped component by component. A
            // turn from 350 to 10 degrees therefore sweeps back through 180, where DOTween's
            // RotateMode.Fast takes the short way.
            return DOTween.Add(t, duration, () => { var from = t.localEulerAngles; return f => t.localEulerAngles = Vector3.LerpUnclamped(from, endValue, f); });
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
