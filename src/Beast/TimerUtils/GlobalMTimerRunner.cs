/*
 * Timer runner that survives scene loads. Unlike its base, it starts and keeps every queued timer
 * itself, so timers flagged DontDestroyOnLoad are not forwarded again.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Beast.TimerUtils
{
    public class GlobalMTimerRunner : MTimerRunner
    {
        private void Awake()
        {
            // Unity applies DontDestroyOnLoad to the component's whole GameObject.
            DontDestroyOnLoad(this);
        }

        protected override void AddTimers()
        {
            if (addTimers.Count > 0)
            {
                this.addTimers.ForEach(x => { x.Start(); });
                timers.AddRange(this.addTimers);
                this.addTimers.Clear();

            }
        }

    }
}
