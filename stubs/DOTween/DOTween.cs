// Stand-in for DOTween (DG.Tweening): tweens and sequences played by the engine's frame loop, reaching their end values exactly.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only seven eases exist here; DOTween's real Ease enum has many more.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InCirc, InOutExpo, OutBack }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal bool killed, started;
        internal int loops = 1;
        internal LoopType loopType;
        int cycle;
        float elapsed;

        internal abstract float Duration { get; }

        internal abstract void Render(float position);

        internal virtual void Rewind() { }

        // Moves the tween on by dt through its loops; true once the last loop has ended.
        internal bool Advance(float dt)
        {
            float d = Duration;
            elapsed += dt;
            while (true)
            {
                bool back = loopType == LoopType.Yoyo && cycle % 2 == 1;
                if (elapsed < d - 1e-4f)
                {
                    Render(back ? d - elapsed : elapsed);
                    return false;
                }
                Render(back ? 0 : d);
                elapsed -= d;
                if (++cycle >= loops && loops >= 0 || d <= 0 || killed) return true;
                if (loopType == LoopType.Restart || cycle % 2 == 0) Rewind();
            }
        }
    }

    public class Tweener : Tween
    {
        readonly float duration;
        readonly Action startup;
        readonly Action<float> apply;
        internal Ease ease = Ease.OutQuad;

        internal Tweener(float duration, Action startup, Action<float> apply)
        {
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override float Duration => duration;

        internal override void Render(float position)
        {
            if (!started)
            {
                started = true;
                startup();
            }
            apply(Evaluate(duration > 0 ? Math.Min(position / duration, 1) : 1));
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return t;
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : 1 - (float)Math.Pow(2, 10 - 20 * t) / 2;
                case Ease.OutBack:
                    float u = t - 1;
                    return u * u * (2.70158f * u + 1.70158f) + 1;
                default: return t;
            }
        }
    }

    public sealed class Sequence : Tween
    {
        class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();
        float duration, last;

        internal override float Duration => duration;

        Sequence Add(float at, Tween tween, TweenCallback callback)
        {
            DOTween.tweens.Remove(tween);
            items.Insert(items.FindLastIndex(i => i.at <= at) + 1, new Item { at = at, tween = tween, callback = callback });
            last = at;
            duration = Math.Max(duration, at + (tween?.Duration ?? 0));
            return this;
        }

        public Sequence Append(Tween t) => Add(duration, t, null);

        public Sequence Join(Tween t) => Add(last, t, null);

        public Sequence Insert(float atPosition, Tween t) => Add(atPosition, t, null);

        public Sequence AppendCallback(TweenCallback callback) => Add(duration, null, callback);

        public Sequence InsertCallback(float atPosition, TweenCallback callback) => Add(atPosition, null, callback);

        internal override void Render(float position)
        {
            started = true;
            foreach (var i in items.ToArray())
            {
                if (killed) return;
                if (i.tween != null)
                {
                    if (position >= i.at || i.tween.started) i.tween.Render(Math.Max(position - i.at, 0));
                }
                else if (!i.fired && position >= i.at)
                {
                    i.fired = true;
                    i.callback?.Invoke();
                }
            }
        }

        internal override void Rewind()
        {
            foreach (var i in items) i.fired = false;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.OnFrame += Update;
            Engine.OnReset += tweens.Clear;
        }

        internal static T Play<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        public static Sequence Sequence() => Play(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Play(new Tweener(duration, () => from = getter(), e => setter(from + (endValue - from) * e)));
        }

        /// <summary>
        /// Internal here, whereas the real DOTween.To has a public Vector3 overload.
        /// </summary>
        internal static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            return Play(new Tweener(duration, () => from = getter(), e => setter(from + (endValue - from) * e)));
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || !tweens.Contains(t)) continue;
                bool done;
                try { done = t.Advance(Time.deltaTime); }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e);
                    done = true;
                }
                if (done) t.Kill();
            }
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Takes no complete flag, unlike DOTween's Kill(bool complete = false), so the tween
        /// always stops where it is.
        /// </summary>
        public static void Kill(this Tween t)
        {
            if (t == null) return;
            t.killed = true;
            DOTween.tweens.Remove(t);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }
}
