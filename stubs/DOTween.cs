// DOTween replacement: a small working tween engine for the DG.Tweening calls that the scripts make.
// No registry here serves DOTween. A tween reads its start value when it starts, moves its value linearly
// over its duration and ends exactly on its target; the engine stand-in ticks every tween once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal float duration;
        internal bool started;
        /// <summary>
        /// Every tween here moves linearly, while DOTween's default ease is OutQuad, so in-between
        /// values differ from DOTween's even though start and end values match.
        /// </summary>
        internal Func<Vector3, Vector3, float, Vector3> lerp = (from, to, k) => from + (to - from) * k;
        Func<Vector3> getter;
        Action<Vector3> setter;
        Vector3 target, from, to;
        bool relative;
        int loops = 1;
        LoopType loopType;
        Action onComplete;
        double time;

        internal Tween(Func<Vector3> getter, Action<Vector3> setter, Vector3 target, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.target = target;
            this.duration = duration;
            DOTween.running.Add(this);
        }

        public Tween SetRelative() { relative = true; return this; }

        /// <summary>-1 loops for good; Yoyo plays every second loop backwards.</summary>
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }

        public Tween OnComplete(Action action) { onComplete = action; return this; }

        /// <summary>Puts the value where it is at time t of one loop.</summary>
        internal virtual void Goto(float t)
        {
            if (!started)
            {
                started = true;
                from = getter();
                to = relative ? from + target : target;
            }
            setter(lerp(from, to, duration > 0 ? t / duration : 1));
        }

        /// <summary>Advances by dt; true once the last loop has ended.</summary>
        internal bool Tick(float dt)
        {
            time += dt;
            int loop = duration > 0 ? (int)Math.Floor(time / duration + 1e-6) : Math.Max(loops, 1);
            bool done = loops >= 0 && loop >= loops;
            if (done) loop = loops - 1;
            double t = done ? duration : Math.Max(0, time - loop * (double)duration);
            Goto((float)(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - t : t));
            if (done) onComplete?.Invoke();
            return done;
        }
    }

    public class Sequence : Tween
    {
        List<(Tween tween, float at)> items = new List<(Tween, float)>();
        float lastAt;

        internal Sequence() : base(null, null, default, 0) { }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastAt, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.running.Remove(t);
            items.Add((t, atPosition));
            lastAt = atPosition;
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        public float Duration() => duration;

        internal override void Goto(float t)
        {
            foreach ((Tween tween, float at) in items)
                if (t >= at || tween.started) tween.Goto(Math.Clamp(t - at, 0, tween.duration));
        }
    }

    public static class DOTween
    {
        internal static List<Tween> running = new List<Tween>();

        /// <summary>
        /// This stub ignores its arguments, whereas DOTween's Init applies the recycling, safe mode
        /// and log settings it is given.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

        public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) => new Tween(getter, setter, endValue, duration);

        public static Sequence Sequence() => new Sequence();

        internal static void Tick()
        {
            foreach (Tween t in running.ToList())
                if (running.Contains(t) && t.Tick(Time.deltaTime)) running.Remove(t);
        }
    }

    /// <summary>The shortcuts on Transform and Camera; an axis tween writes its own axis only.</summary>
    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(() => t.position, v => t.position = v, endValue, duration);

        public static Tween DOMoveX(this Transform t, float endValue, float duration) =>
            DOTween.To(() => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(endValue, 0, 0), duration);

        /// <summary>
        /// snapping is ignored here and in DOMoveZ, while DOTween rounds the moved value to whole
        /// numbers when it is true.
        /// </summary>
        public static Tween DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            DOTween.To(() => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, endValue, 0), duration);

        public static Tween DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false) =>
            DOTween.To(() => t.position, v => t.position = new Vector3(t.position.x, t.position.y, v.z), new Vector3(0, 0, endValue), duration);

        public static Tween DORotate(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(() => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration);

        public static Tween DOScaleY(this Transform t, float endValue, float duration) =>
            DOTween.To(() => t.localScale, v => t.localScale = new Vector3(t.localScale.x, v.y, t.localScale.z), new Vector3(0, endValue, 0), duration);

        /// <summary>Random sideways and up-down offsets that fade out; it ends where it began.</summary>
        public static Tween DOShakePosition(this Camera camera, float duration, float strength, int vibrato, float randomness)
        {
            Transform t = camera.transform;
            Tween shake = DOTween.To(() => t.position, v => t.position = v, default, duration).SetRelative();
            // vibrato and randomness are ignored, and a fresh random offset is drawn each frame;
            // DOTween uses vibrato for how many shakes occur and randomness for how far their
            // directions spread.
            shake.lerp = (from, to, k) => from + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0) * (strength * (1 - k));
            return shake;
        }
    }
}
