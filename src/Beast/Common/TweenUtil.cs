/*
 * Helper that builds DOTween callbacks which hold back an action until the callback has run a
 * given number of times.
 */
using System;
using DG.Tweening;

namespace Beast.Common
{
    public class TweenUtil
    {
        public TweenUtil()
        {
        }

        /**
         * 当Action被执行 repests 次之后，才执行f
         */
        public static TweenCallback RepeatCallbackWrapper(Action f, int repeats = 0)
        {
            // E.g. repeats 3 calls f on the third run only; zero calls it on every run, and a
            // negative count never calls it.
            if (repeats == 0)
                return () => f();
            else
                return () => { repeats--; if (repeats == 0) f(); };
        }
    }
}
