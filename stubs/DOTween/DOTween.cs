// Stand-in for DOTween: linear tweens of position, scale and alpha, advanced once a frame by the engine.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        internal Object target;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action onComplete;

        static Tween()
        {
            Engine.tweenUpdate += dt => Array.ForEach(running.ToArray(), t => t.Step(dt));
        }

        internal Tween()
        {
            running.Add(this);
        }

        public void Kill()
        {
            running.Remove(this);
        }

        void Step(float dt)
        {
            if (!running.Contains(this))
            {
                return;
            }
            if (!target)
            {
                Kill();
                return;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return;
            }
            // The start value is taken when the tween starts playing, after its delay.
            apply = apply ?? begin();
            float d = Mathf.Max(duration, 1e-6f), run = elapsed - delay;
            int loop = (int)((run + 1e-4f) / d);
            bool done = loops >= 0 && loop >= loops;
            float f = done ? 1f : run / d - loop;
            loop = done ? loops - 1 : loop;
            // DOTween itself applies an OutQuad ease by default; here apply gets the raw fraction.
            apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - f : f);
            if (done)
            {
                Kill();
                onComplete?.Invoke();
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }
    }

    public static class TweenSettingsExtensions
    {
        // -1 loops forever; a Yoyo loop plays backwards every second time.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.position;
                return f => target.position = Vector3.Lerp(start, endValue, f);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return f => target.localScale = Vector3.Lerp(start, Vector3.one * endValue, f);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.color.a;
                return f =>
                {
                    Color c = target.color;
                    c.a = Mathf.Lerp(start, endValue, f);
                    target.color = c;
                };
            });
        }
    }

    // Moves its own object to endValueV3 over duration with its loops, from Start on.
    public class DOTweenAnimation : MonoBehaviour
    {
        public Vector3 endValueV3;
        public float duration = 1f;
        public int loops = 1;
        public LoopType loopType;
        public Tween tween;

        private void Start()
        {
            tween = transform.DOMove(endValueV3, duration).SetLoops(loops, loopType);
        }
    }
}
