// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO* tweens that src/ starts on
// transforms, UI graphics and sprite renderers, plus DOComplete/DORestart of a target's tweens.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) { return a + (b - a) * k; }
        static Color Lerp(Color a, Color b, float k)
        {
            return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
        }
        // A wave that starts and ends at zero, fading out when asked.
        static float Wave(float k, int vibrato, bool fadeOut)
        {
            return k >= 1 ? 0 : (float)Math.Sin(k * Math.Max(1, vibrato) * Math.PI) * (fadeOut ? 1 - k : 1);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, duration, () => { var a = t.localPosition; return k => t.localPosition = Lerp(a, endValue, k); });
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, duration, () =>
            {
                var a = t.localPosition;
                return k => t.localPosition = new Vector3(a.x + (endValue - a.x) * k, a.y, a.z);
            });
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, duration, () =>
            {
                var a = t.localPosition;
                return k => t.localPosition = new Vector3(a.x, a.y + (endValue - a.y) * k, a.z);
            });
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(t, duration, () =>
            {
                var a = t.position;
                return k => t.position = new Vector3(a.x + (endValue - a.x) * k, a.y, a.z);
            });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, duration, () => { var a = t.localScale; return k => t.localScale = Lerp(a, endValue, k); });
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // Turns by endValue (in degrees) over the tween, in steps of the change since the last frame.
            return new Tweener(t, duration, () =>
            {
                var last = 0f;
                return k =>
                {
                    var d = k - last;
                    last = k;
                    t.Rotate(endValue.x * d, endValue.y * d, endValue.z * d);
                };
            });
        }

        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                var a = t.rotation;
                return k =>
                {
                    float x = a.x + (endValue.x - a.x) * k, y = a.y + (endValue.y - a.y) * k;
                    float z = a.z + (endValue.z - a.z) * k, w = a.w + (endValue.w - a.w) * k;
                    var n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
                    t.rotation = n > 0 ? new Quaternion(x / n, y / n, z / n, w / n) : endValue;
                };
            });
        }

        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return new Tweener(t, duration, () =>
            {
                var a = t.localScale;
                return k => t.localScale = a + Vector3.one * (strength * Wave(k, vibrato, fadeOut));
            });
        }

        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return new Tweener(t, duration, () =>
            {
                var a = t.localPosition;
                return k => t.localPosition = a + strength * Wave(k, vibrato, fadeOut);
            });
        }

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
        {
            return new Tweener(r, duration, () => { var a = r.color; return k => r.color = Lerp(a, endValue, k); });
        }

        // Jumps the target's running tweens to their end; returns how many there were.
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            var n = 0;
            foreach (var t in DOTween.Live())
                if (ReferenceEquals(t.target, target)) { t.Complete(withCallbacks); n++; }
            return n;
        }

        // Sends the target's running tweens back to their start (delay included when asked) and plays them.
        public static int DORestart(this Component target, bool includeDelay = true)
        {
            var n = 0;
            foreach (var t in DOTween.Live())
            {
                if (!ReferenceEquals(t.target, target)) continue;
                t.Reset();
                if (!includeDelay) t.delayLeft = 0;
                t.paused = false;
                n++;
            }
            return n;
        }
    }
}
