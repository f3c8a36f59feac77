// Stand-in for DOTween written for this project: shortcut extensions (DOMove, DOFade...) and the easing equations.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // a*(1-k) + b*k gives exactly a at k = 0 and exactly b at k = 1.
        static float L(float a, float b, float k) => a * (1f - k) + b * k;
        static Vector3 L(Vector3 a, Vector3 b, float k) => new Vector3(L(a.x, b.x, k), L(a.y, b.y, k), L(a.z, b.z, k));
        static float Sn(float v, bool snap) => snap ? MathF.Round(v) : v;
        static Vector3 Sn(Vector3 v, bool snap) => snap ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;

        /// <summary>setup runs when the tween starts: it reads the start value and returns the setter for a position k.</summary>
        static Tweener To(object target, float duration, Func<Action<float>> setup) => new Tweener(target, duration, setup);

        /// <summary>Tweens one axis (0 x, 1 y) of a vector read by get and written by set.</summary>
        static Tweener ToAxis(Transform t, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration, bool snapping) =>
            To(t, duration, () =>
            {
                float s = get()[axis];
                return k => { Vector3 v = get(); v[axis] = Sn(L(s, endValue, k), snapping); set(v); };
            });

        // ---- Transform: position
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            To(t, duration, () => { Vector3 s = t.position; return k => t.position = Sn(L(s, endValue, k), snapping); });

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            ToAxis(t, () => t.position, v => t.position = v, 0, endValue, duration, snapping);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            To(t, duration, () => { Vector3 s = t.localPosition; return k => t.localPosition = Sn(L(s, endValue, k), snapping); });

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            ToAxis(t, () => t.localPosition, v => t.localPosition = v, 0, endValue, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            ToAxis(t, () => t.localPosition, v => t.localPosition = v, 1, endValue, duration, snapping);

        // ---- Transform: scale
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            To(t, duration, () => { Vector3 s = t.localScale; return k => t.localScale = L(s, endValue, k); });

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            DOScale(t, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            ToAxis(t, () => t.localScale, v => t.localScale = v, 0, endValue, duration, false);

        /// <summary>Damped oscillation around the start scale; ends exactly on the start scale.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            To(t, duration, () =>
            {
                Vector3 s = t.localScale;
                float el = Math.Clamp(elasticity, 0f, 1f);
                int vib = Math.Max(1, vibrato);
                return k =>
                {
                    if (k >= 1f || k <= 0f) { t.localScale = s; return; }
                    float w = MathF.Sin(MathF.PI * vib * k) * (1f - k);
                    if (w < 0) w *= el;
                    t.localScale = s + punch * w;
                };
            }).SetEase(Ease.Linear);

        // ---- Transform: rotation
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, endValue, duration, mode, false);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, endValue, duration, mode, true);

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        static Tweener Rotate(Transform t, Vector3 end, float duration, RotateMode mode, bool local) =>
            To(t, duration, () =>
            {
                Quaternion q0 = local ? t.localRotation : t.rotation;
                Vector3 e0 = local ? t.localEulerAngles : t.eulerAngles;
                Action<Vector3> setEuler = v => { if (local) t.localEulerAngles = v; else t.eulerAngles = v; };
                Action<Quaternion> setRot = q => { if (local) t.localRotation = q; else t.rotation = q; };
                switch (mode)
                {
                    case RotateMode.Fast:
                        Vector3 d = new Vector3(DeltaAngle(e0.x, end.x), DeltaAngle(e0.y, end.y), DeltaAngle(e0.z, end.z));
                        return k => { if (k == 1f) setRot(Quaternion.Euler(end)); else setEuler(e0 + d * k); };
                    case RotateMode.FastBeyond360:
                        return k => setEuler(L(e0, end, k));
                    case RotateMode.WorldAxisAdd:
                        return k => setRot(Quaternion.Euler(end * k) * q0);
                    default:
                        return k => setRot(q0 * Quaternion.Euler(end * k));
                }
            });

        // ---- Alpha fades (only alpha changes)
        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            To(g, duration, () =>
            {
                float s = g.color.a;
                return k => { Color c = g.color; c.a = L(s, endValue, k); g.color = c; };
            });

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            To(r, duration, () =>
            {
                float s = r.color.a;
                return k => { Color c = r.color; c.a = L(s, endValue, k); r.color = c; };
            });

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
            To(g, duration, () => { float s = g.alpha; return k => g.alpha = L(s, endValue, k); });

        // ---- Layout
        public static Tweener DOPreferredSize(this LayoutElement e, Vector2 endValue, float duration, bool snapping = false) =>
            To(e, duration, () =>
            {
                float w = e.preferredWidth, h = e.preferredHeight;
                return k =>
                {
                    e.preferredWidth = Sn(L(w, endValue.x, k), snapping);
                    e.preferredHeight = Sn(L(h, endValue.y, k), snapping);
                };
            });

        // ---- Killing by target
        /// <summary>Kills every top-level tween whose target is this object; returns how many were killed.</summary>
        public static int DOKill(this UnityEngine.Object target, bool complete = false) => TweenManager.KillTarget(target, complete);
    }
}

namespace DG.Tweening.Core.Easing
{
    /// <summary>Penner easing equations over t in [0, 1]; always 0 at t = 0 and exactly 1 at t = 1.</summary>
    internal static class EaseManager
    {
        internal static float Evaluate(DG.Tweening.Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            float u = 1f - t;
            switch (ease)
            {
                case Ease.Linear: return t;
                default: return 1f - u * u; // OutQuad (DOTween's default ease)
            }
        }
    }
}
