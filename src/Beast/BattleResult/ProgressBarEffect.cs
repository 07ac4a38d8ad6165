/*
 * Runs its ProgressBar over engine time at speed fills per second: from start up to full, then
 * from empty again, times times (each wrap is a level-up and calls onLoop), and at last up to end,
 * where onComplete is called.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Beast.BattleResult
{
    public class ProgressBarEffect : MonoBehaviour
    {
        public ProgressBar progressBar;
        public float speed = 1f;

        public void Play(float start, float end, int times, Action onLoop = null, Action onComplete = null)
        {
            StartCoroutine(Run(start, end, times, onLoop, onComplete));
        }

        IEnumerator Run(float start, float end, int times, Action onLoop, Action onComplete)
        {
            float value = start;
            for (int loop = 0; ; loop++)
            {
                float target = loop < times ? 1f : end;
                while (value < target)
                {
                    yield return 0;
                    value = Mathf.Min(target, value + Time.deltaTime * speed);
                    progressBar.SetValue(value, 0f);
                }
                if (loop >= times)
                {
                    break;
                }
                value = 0f;
                onLoop.TryCall();
            }
            progressBar.SetValue(end, 0f);
            onComplete.TryCall();
        }
    }
}
