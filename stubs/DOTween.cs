// Stand-in of DOTween for running the game's scripts outside Unity; not the library itself.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only two eases exist here, while DOTween has many more; OutQuad is DOTween's default ease as
    /// well.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public abstract class Tween
    {
        internal DOSetter<float> setter;
        internal float from, to, duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, autoKill = true;

        internal void Apply()
        {
            var t = duration > 0 ? elapsed / duration : 1;
            t = ease switch
            {
                Ease.OutQuad => t * (2 - t),
                _ => t,
            };
            setter(from + (to - from) * t);
        }
    }

    public sealed class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new();

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var t = new Tweener { setter = setter, from = startValue, to = endValue, duration = duration };
            tweens.Add(t);
            return t;
        }

        public static void KillAll() => tweens.Clear();

        /// <summary>
        /// Driven by the stub host loop at a fixed 1/60 s per frame rather than by DOTween's own
        /// update.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (t.playing)
                {
                    t.elapsed = MathF.Min(t.elapsed + dt, t.duration);
                    t.Apply();
                    if (t.elapsed < t.duration) continue;
                    t.playing = false;
                    if (t.autoKill) tweens.Remove(t);
                }
        }
    }

    public static class TweenExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.autoKill = autoKill; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T PlayForward<T>(this T t) where T : Tween { t.playing = true; return t; }

        public static T Rewind<T>(this T t) where T : Tween
        {
            t.elapsed = 0;
            t.playing = false;
            t.Apply();
            return t;
        }
    }
}
