// Stand-in for the DOTween tween engine (DG.Tweening): tweens and sequences that advance with the
// engine stand-in's frame time, driven by a runner MonoBehaviour on a hidden object kept across scenes.
// Only what src/ calls. Easing is linear; a tween whose target was destroyed stops without callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, OutBounce }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget, owned, started, killed, paused;
        internal float delay, delayLeft;
        internal int loops = 1, loopsDone;
        internal TweenCallback onStart, onComplete;

        // Runs one loop of the body by dt; returns the unused time once the loop ends, else -1.
        internal abstract float Run(float dt);
        // Called when the tween first starts (after its delay) and at each loop restart.
        internal abstract void Begin();
        // Jumps the body to its end, firing whatever its children fire.
        internal abstract void Finish();

        internal bool TargetGone { get { return hasTarget && target == null; } }

        // Advances by dt; returns the unused time when the tween has finished, else -1.
        internal float Step(float dt)
        {
            if (killed) return dt;
            if (TargetGone) { killed = true; return dt; }
            if (!started)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return -1;
                dt = -delayLeft;
                started = true;
                Begin();
                if (onStart != null) onStart();
            }
            while (true)
            {
                var rest = Run(dt);
                if (rest < 0 || killed) return -1;
                if (loops >= 0 && ++loopsDone >= loops) break;
                Begin();
                if (rest == dt) return -1; // an empty loop body: one loop per step
                dt = rest;
            }
            killed = true;
            if (onComplete != null) onComplete();
            return 0;
        }

        internal void Complete(bool withCallbacks = true)
        {
            if (killed) return;
            if (TargetGone) { killed = true; return; }
            if (!started)
            {
                started = true;
                Begin();
                if (withCallbacks && onStart != null) onStart();
            }
            Finish();
            killed = true;
            if (withCallbacks && onComplete != null) onComplete();
        }

        internal void Reset()
        {
            started = killed = false;
            delayLeft = delay;
            loopsDone = 0;
        }
    }

    // A tween of one value: begin captures the start value and returns how to set the value at 0..1.
    public class Tweener : Tween
    {
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            this.begin = begin;
            DOTween.Add(this);
        }

        internal override void Begin()
        {
            if (apply == null) apply = begin();
            elapsed = 0;
            apply(0);
        }

        internal override float Run(float dt)
        {
            elapsed += dt;
            if (elapsed < duration) { apply(elapsed / duration); return -1; }
            apply(1);
            return elapsed - duration;
        }

        internal override void Finish() { apply(1); }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int index;

        internal Sequence() { DOTween.Add(this); }

        internal void Add(Tween t)
        {
            t.owned = true;
            items.Add(t);
        }

        internal override void Begin()
        {
            index = 0;
            foreach (var t in items) t.Reset();
        }

        internal override float Run(float dt)
        {
            for (; index < items.Count; index++)
            {
                dt = items[index].Step(dt);
                if (dt < 0 || killed) return -1;
            }
            return dt;
        }

        internal override void Finish()
        {
            for (; index < items.Count && !killed; index++) items[index].Complete();
        }
    }

    // The interval and callback entries of a sequence.
    class Interval : Tween
    {
        readonly float length;
        float elapsed;
        internal Interval(float length, TweenCallback cb) { this.length = length; onComplete = cb; }
        internal override void Begin() { elapsed = 0; }
        internal override float Run(float dt) { elapsed += dt; return elapsed < length ? -1 : elapsed - length; }
        internal override void Finish() { }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static Runner runner;

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            tweens.Add(t);
        }

        // Live top-level tweens (not those inside a sequence).
        internal static List<Tween> Live()
        {
            tweens.RemoveAll(t => t.killed || t.owned);
            return new List<Tween>(tweens);
        }

        internal static void Tick(float dt)
        {
            foreach (var t in Live())
            {
                if (t.paused || t.killed || t.owned) continue;
                try { t.Step(dt); }
                catch (Exception e) { t.killed = true; Debug.LogException(e); }
            }
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                var from = getter();
                return k => setter(from + (endValue - from) * k);
            });
        }

        public static void PauseAll() { foreach (var t in Live()) t.paused = true; }
        public static void PlayAll() { foreach (var t in Live()) t.paused = false; }

        class Runner : MonoBehaviour
        {
            void Update() { Tick(Time.deltaTime); }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; } // all easing is linear here

        public static Sequence Append(this Sequence s, Tween t) { s.Add(t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.Add(new Interval(interval, null)); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(new Interval(0, callback)); return s; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.paused = false; return t; }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete) t.Complete();
            t.killed = true;
        }
    }
}
