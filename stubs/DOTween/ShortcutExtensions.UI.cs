// Stand-in for DOTween's shortcut extensions on UI graphics (DG.Tweening): colour and fade tweens.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return new Tweener(g, duration, () => { var a = g.color; return k => g.color = Lerp(a, endValue, k); });
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return new Tweener(g, duration, () =>
            {
                var a = g.color;
                return k => g.color = new Color(a.r, a.g, a.b, a.a + (endValue - a.a) * k);
            });
        }
    }
}
