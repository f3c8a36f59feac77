// Stand-in for DOTween written for this project: tweens, sequences and the update loop, driven by UnityEngine.Host.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear, OutQuad
    }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    /// <summary>Base of tweeners and sequences. Time is measured from creation (top level) or from the
    /// tween's start position inside its sequence, and includes the tween's own delay.</summary>
    public abstract class Tween
    {
        /// <summary>Per-tween speed multiplier (top-level tweens only).</summary>
        public float timeScale = 1f;

        internal object target;
        internal float delay, duration;
        internal int loops = 1; // -1 = infinite
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, autoKill = true, active = true, playing = true, started, completeFired;
        internal TweenCallback onComplete, onUpdate;
        internal Sequence parent;
        internal float seqStart, pos = -1f;
        internal double elapsed;

        internal Tween() { TweenManager.tweens.Add(this); }

        /// <summary>Delay plus all loops; infinite for infinite loops.</summary>
        internal float Span => loops < 0 ? float.PositiveInfinity : delay + duration * loops;

        internal bool Lost => target is UnityEngine.Object o && o == null;

        public bool IsPlaying() => active && playing && (parent == null || parent.IsPlaying());

        /// <summary>Kills the tween; with complete = true it first jumps to the end and fires OnComplete.</summary>
        internal void DoKill(bool complete)
        {
            if (!active || parent != null) return;
            if (complete && loops >= 0)
            {
                try { Render(Span); } catch (Exception e) { Console.Error.WriteLine(e); }
            }
            Deactivate();
        }

        internal virtual void Deactivate() { active = false; playing = false; }

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); } catch (Exception e) { Console.Error.WriteLine(e); }
        }

        /// <summary>Advances a top-level tween by one frame.</summary>
        internal void Advance(float dt)
        {
            if (!active || !playing) return;
            if (Lost) { Deactivate(); return; }
            elapsed += (double)dt * timeScale; // double, so many small frames add up without drift
            float time = (float)elapsed;
            bool done = time >= Span;
            if (done) elapsed = time = Span;
            if (!Render(time)) { Deactivate(); return; }
            if (done && active)
            {
                if (autoKill) Deactivate(); else playing = false;
            }
        }

        /// <summary>Puts the tween at the given time (delay included). Returns false if a target was destroyed.</summary>
        internal bool Render(float time)
        {
            if (time == pos) return true;
            if (Lost) return false;
            pos = time;
            float t = time - delay;
            if (t < 0)
            {
                if (!started) return true;
                t = 0;
            }
            if (!started) { started = true; Startup(); }
            int loop; float frac;
            if (time >= Span) { loop = loops - 1; frac = 1f; }
            else if (duration <= 0) { loop = 0; frac = 0f; }
            else
            {
                float q = t / duration;
                loop = (int)q;
                frac = q - loop;
                if (loops > 0 && loop >= loops) { loop = loops - 1; frac = 1f; }
            }
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) frac = 1f - frac;
            if (!ApplyAt(EaseManager.Evaluate(ease, frac), loop)) return false;
            if (!active) return true;
            Fire(onUpdate);
            if (!active) return true;
            if (time >= Span)
            {
                if (!completeFired) { completeFired = true; Fire(onComplete); }
            }
            else completeFired = false;
            return true;
        }

        internal virtual void Startup() { }

        /// <summary>Applies the eased position (0..1) of the given loop.</summary>
        internal abstract bool ApplyAt(float eased, int loop);
    }

    /// <summary>A tween of one value; the start value is read when the tween starts (after its delay).</summary>
    public sealed class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            this.setup = setup;
        }

        internal override void Startup() { apply = setup(); }

        internal override bool ApplyAt(float eased, int loop)
        {
            apply(eased);
            return true;
        }
    }

    /// <summary>A timeline of nested tweens, which it drives itself.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        float lastStart, lastSeqTime;
        int curLoop = -1;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) => Add(t, duration);

        public Sequence Join(Tween t) => Add(t, lastStart);

        public Sequence AppendInterval(float interval)
        {
            duration += Math.Max(0f, interval);
            return this;
        }

        Sequence Add(Tween t, float at)
        {
            if (t == null || t == this || !t.active || t.parent != null || started) return this;
            t.parent = this;
            t.seqStart = at;
            if (t.loops < 0) t.loops = 1;
            lastStart = at;
            items.Add(t);
            duration = Math.Max(duration, at + t.Span);
            return this;
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (var t in items) t.Deactivate();
        }

        internal override bool ApplyAt(float eased, int loop)
        {
            if (curLoop >= 0 && loop > curLoop)
            {
                // Finish the previous leg, then rewind for Restart loops.
                bool prevBack = loopType == LoopType.Yoyo && (curLoop & 1) == 1;
                if (!Children(prevBack ? 0f : duration)) return false;
                if (!active) return true;
                if (loopType != LoopType.Yoyo)
                {
                    if (!Children(0f)) return false;
                    if (!active) return true;
                }
            }
            curLoop = loop;
            return Children(eased * duration);
        }

        /// <summary>Renders the nested tweens at sequence time st, in time order (reverse order when going back).</summary>
        bool Children(float st)
        {
            bool fwd = st >= lastSeqTime;
            lastSeqTime = st;
            int n = items.Count;
            for (int k = 0; k < n; k++)
            {
                var c = items[fwd ? k : n - 1 - k];
                if (st < c.seqStart && c.pos < 0) continue; // not reached yet
                float lt = st >= c.seqStart + c.Span ? c.Span : st <= c.seqStart ? 0f : st - c.seqStart;
                if (!c.Render(lt)) return false;
                if (!active) return true;
            }
            return true;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Host.TweenUpdate += Update;
            Host.Resetting += Reset;
        }

        /// <summary>One frame: advances the tweens that existed when the update began.</summary>
        internal static void Update()
        {
            int n = tweens.Count;
            for (int i = 0; i < n && i < tweens.Count; i++)
            {
                var t = tweens[i];
                if (!t.active || t.parent != null) continue;
                try { t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { Console.Error.WriteLine(e); t.Deactivate(); }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        internal static void Reset()
        {
            foreach (var t in tweens.ToArray()) t.Deactivate();
            tweens.Clear();
        }

        /// <summary>Kills top-level tweens with the given target.</summary>
        internal static int KillTarget(object target, bool complete)
        {
            int n = tweens.Count, count = 0;
            for (int i = 0; i < n && i < tweens.Count; i++)
            {
                var t = tweens[i];
                if (!t.active || t.parent != null || !ReferenceEquals(t.target, target)) continue;
                t.Kill(complete);
                count++;
            }
            return count;
        }
    }

    /// <summary>Chainable settings, returning the same tween.</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>An extension, as DOTween's: a null tween is no fault.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.DoKill(complete);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween => SetLoops(t, loops, LoopType.Restart);

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || t.parent != null || t.started) return t;
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.parent == null && !t.started) t.delay = Math.Max(0f, delay);
            return t;
        }

        /// <summary>true = unscaled time (keeps running while Time.timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active) t.playing = true;
            return t;
        }
    }
}
