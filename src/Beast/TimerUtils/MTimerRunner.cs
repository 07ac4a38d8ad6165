/*
 * Component that drives MTimer instances. Add only queues a timer, and the queue is drained at the
 * start of the next Update or FixedUpdate, or when the runner is destroyed (a scene load in the frame
 * that queued a timer), which starts each timer's clock. The drain keeps each
 * timer here or forwards DontDestroyOnLoad ones to the global runner. Update ticks non-fixed
 * timers and FixedUpdate ticks fixed ones. Both then dispose finished timers and queue their
 * follow-ups.
 */
using System.Collections.Generic;
using Beast.Unity.Utils;
using UnityEngine;
namespace Beast.TimerUtils
{
    public class MTimerRunner : MonoBehaviour
    {
        protected List<MTimer> timers = new List<MTimer>();
        /// <summary>
        /// A separate queue lets callbacks and AutoComplete add timers while timers is being
        /// iterated, without changing that list during ForEach.
        /// </summary>
        protected List<MTimer> addTimers = new List<MTimer>();
        public void Add(MTimer timer)
        {
            addTimers.Add(timer);
        }
        protected virtual void AddTimers()
        {
            if (addTimers.Count > 0)
            {
                this.addTimers.ForEach(x =>
                {
                    x.Start();
                    if (x.isDontDestroyOnLoad)
                    {
                        SingletonMono<GlobalMTimerRunner>.Instance.Add(x);
                    }
                    else
                    {
                        timers.Add(x);
                    }
                });
                this.addTimers.Clear();
            }
        }

        private void Update()
        {
            AddTimers();
            timers.ForEach(x =>
            {
                if (!x.isFixed)
                {
                    x.Update();
                }
            });
            AutoComplete();
        }

        private void FixedUpdate()
        {
            AddTimers();
            timers.ForEach(x =>
            {
                if (x.isFixed)
                {
                    x.Update();
                }
            });
            AutoComplete();
        }

        private void OnDestroy()
        {
            AddTimers();
        }

        private void AutoComplete()
        {

            // FindAll works on a copy. The follow-up is queued before Dispose, because Dispose
            // clears next.
            timers.FindAll(x => x.isDone).ForEach(x =>
            {
                // execute the next
                if (x.next != null)
                {
                    Add(x.next);
                }
                x.Dispose();
            });
            // Removal happens after disposal; disposed timers still have isDone set, so they all
            // match here.
            timers.RemoveAll(x => x.isDone);
        }
    }
}
