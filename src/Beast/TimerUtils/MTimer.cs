/*
 * Pooled, chainable timers. Do takes a timer from a shared ObjectPool, resets it, gives it a new
 * negative id, adds the callback and queues it on the runner; calls chained after Do then
 * configure its wait, loop count, frame mode, fixed step or clock. On each tick, Update fires the
 * callbacks once the wait has passed, or on every tick in frame mode, and counts down the
 * remaining firings. It sets isDone at zero, and the runner then queues the follow-up timer and
 * calls Dispose, which returns this timer to the pool. Pause records the pause moment, and Resume
 * shifts the last firing time forward by the paused span. The static Pause, Resume and Kill
 * methods act on every timer the pool lists as in use.
 */
using System.Collections.Generic;
using Beast.Managers;
using Beast.Parttern;
using Beast.Unity.Utils;
using Beast.Utils;
using UnityEngine;

namespace Beast.TimerUtils
{
    public class MTimer : IMTimer, IMTimerRun
    {
        /// <summary>
        /// Ids count down from 0, so Do gives -1, then -2 and so on.
        /// </summary>
        protected static int _TID = 0;
        protected static int CreateTID()
        {
            return --_TID;
        }
        public int TID { get; protected set; }
        public float wait { get; protected set; }
        public int loop { get; protected set; }
        public bool isDone { get; protected set; }
        public bool isFixed { get; protected set; }
        public bool isUpdate { get; protected set; }
        public bool isDontDestroyOnLoad { get; protected set; }
        /// <summary>
        /// Derived, not stored: a timer is paused while pauseTime holds a value and it is not done.
        /// </summary>
        public bool isPaused { get => !isDone && pauseTime != null; }
        public bool isRealTime { get; protected set; }
        public int left { get; protected set; }
        public MTimer next { get; protected set; }

        protected List<TimerCallback> callbacks = new List<TimerCallback>();
        /// <summary>
        /// A value of 0 means the timer has not started yet, as read by runTime.
        /// </summary>
        protected float last; //cache the last time
        protected float? pauseTime = null;

        public static IMTimer Do(TimerCallback callback)
        {
            // Set up on first use with capacity 10 and no factory, so timers come from the
            // parameterless constructor and at most 10 idle ones are kept.
            if (!Singleton<ObjectPool<MTimer>>.Instance.initialized)
            {
                Singleton<ObjectPool<MTimer>>.Instance.Initialize(10);
            }

            MTimer timer = Singleton<ObjectPool<MTimer>>.Instance.Create();
            // A recycled timer was last left with isDone true by Dispose. Reset clears that flag,
            // otherwise the timer would count as finished before its first tick.
            timer.Reset();
            timer.TID = MTimer.CreateTID();
            timer.Join(callback);

            // Only queued. The runner starts the clock on its next tick, so configuration chained
            // after Do is in place before the first firing.
            SingletonMono<MTimerRunner>.Instance.Add(timer);

            return timer;
        }

        public static void PauseAll()
        {
            // Includes timers that are done but not yet disposed, and follow-up timers created by
            // Append.
            Singleton<ObjectPool<MTimer>>.Instance.GetUsed().ForEach(x => { x.Pause(); });

        }

        public static void Pause(int TID)
        {
            Singleton<ObjectPool<MTimer>>.Instance.GetUsed().ForEach(x => { if (x.TID == TID) { x.Pause(); } });

        }
        /// <summary>
        /// Resumes all timer.
        /// </summary>
        public static void ResumeAll()
        {
            Singleton<ObjectPool<MTimer>>.Instance.GetUsed().ForEach(x => { x.Resume(); });

        }
        /// <summary>
        /// Resume the specified TID.
        /// </summary>
        /// <param name="TID">TID.</param>
        public static void Resume(int TID)
        {
            Singleton<ObjectPool<MTimer>>.Instance.GetUsed().ForEach(x => { if (x.TID == TID) { x.Resume(); } });

        }

        /// <summary>
        /// Kills all timer.
        /// </summary>
        public static void KillAll()
        {
            Singleton<ObjectPool<MTimer>>.Instance.GetUsed().ForEach(x => { x.Kill(); });

        }


        /// <summary>
        /// Kill the specified TID.
        /// </summary>
        /// <param name="TID">TID.</param>
        public static void Kill(int TID)
        {
            Singleton<ObjectPool<MTimer>>.Instance.GetUsed().ForEach(x => { if (x.TID == TID) { x.Kill(); } });
        }

        public void Start()
        {
            last = worldTime;
        }

        /// <summary>
        /// Time of the next firing. Example: last 2.0 and wait 0.5 give 2.5. If the timer was never
        /// started, it starts counting from the current time.
        /// </summary>
        public float runTime
        {
            get
            {
                if (last == 0)
                {
                    last = worldTime;
                }
                return last + wait;
            }
        }

        public float worldTime
        {
            // Time.time is scaled and stops while timeScale is 0; realtimeSinceStartup keeps
            // running regardless.
            get { return isRealTime ? Time.realtimeSinceStartup : Time.time; }
        }
        /// <summary>
        /// Update this instance.
        /// </summary>
        public void Update()
        {
            if (isDone || isPaused)
            {
                return;
            }

            // Frame mode ignores wait and fires on every tick.
            if (isUpdate)
            {
                last = worldTime;
                // left starts at 0 unless Loop was called, so the first firing takes it to -1 and
                // finishes the timer; by default a timer fires once.
                this.left--;
                Call();
                if (this.left <= 0)
                {
                    this.isDone = true;
                }
            }
            else
            {
                float time = worldTime;
                // Fires on the first tick strictly after the due time, and counts the next wait
                // from that tick. Example: wait 1, last 2.0, ticks at 2.98 and 3.01 give a firing
                // at 3.01, with the next one due at 4.01.
                if (runTime < time)
                {
                    last = time;
                    this.left--;
                    Call();
                    if (this.left <= 0)
                    {
                        this.isDone = true;
                    }
                }
            }
        }


        private void Call()
        {
            // Callbacks run in the order they were joined, and null entries are skipped.
            callbacks.ForEach(x =>
            {
                if (x != null)
                {
                    x.Invoke();
                }
            });
        }

        /// <summary>
        /// Fixed this instance.
        /// </summary>
        public IMTimer Fixed()
        {
            // Makes the runner tick this timer from FixedUpdate instead of Update.
            isFixed = true;
            return this;
        }
        /// <summary>
        /// Sets the TID.
        /// </summary>
        /// <param name="tid">Tid.</param>
        public IMTimer SetTID(uint tid)
        {
            // Replaces the id given by Do, so the static Pause, Resume and Kill can target a
            // caller-chosen id.
            TID = (int)tid;
            return this;
        }

        /// <summary>
        /// Frame this instance.
        /// </summary>
        public IMTimer Frame()
        {
            isUpdate = true;
            return this;
        }

        /// <summary>
        /// Wait the specified seconds.
        /// </summary>
        /// <param name="seconds">Seconds.</param>
        public IMTimer Wait(float seconds)
        {
            wait = seconds;
            return this;
        }

        /// <summary>
        /// Loop the specified times.
        /// </summary>
        /// <param name="times">times</param>
        public IMTimer Loop(int times = 1)
        {
            // Sets the number of firings. For example, Loop(3) fires three times and then marks
            // the timer done.
            loop = times;
            left = times;
            return this;
        }

        public IMTimer Once()
        {
            return this.Loop(1);
        }
        public IMTimer Ferver()
        {
            // int.MaxValue firings, decremented once per firing.
            return this.Loop(int.MaxValue);
        }

        public IMTimer RealTime()
        {
            isRealTime = true;
            return this;
        }

        /// <summary>
        /// Pause this instance.
        /// </summary>
        public void Pause()
        {
            if (!isPaused && !isDone)
            {
                // Records when the pause began; Update does nothing while it is set.
                pauseTime = worldTime;
            }
        }

        /// <summary>
        /// Resume this instance.
        /// </summary>
        public void Resume()
        {
            if (isPaused && !isDone)
            {
                // Example: last 10.0, paused at 10.4, resumed at 13.4 gives last 13.0. With wait 1
                // the timer is then due at 14.0, leaving the same 0.6 s as at the pause.
                last += this.worldTime - pauseTime.Value;
                pauseTime = null;
            }
        }

        /// <summary>
        /// Join the specified callback.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public IMTimer Join(TimerCallback callback)
        {
            callbacks.Add(callback);
            return this;
        }

        public IMTimer Append(TimerCallback callback)
        {
            // Returns the follow-up, so calls chained after Append configure it rather than this
            // timer. The runner queues it only once this timer is done, and a second Append
            // replaces the first follow-up.
            next = Singleton<ObjectPool<MTimer>>.Instance.Create();
            next.Reset();
            next.TID = MTimer.CreateTID();
            next.Join(callback);
            return next;
        }

        public IMTimer DontDestroyOnLoad()
        {
            isDontDestroyOnLoad = true;
            return this;
        }
        /// <summary>
        /// Kill this instance.
        /// </summary>
        public void Kill()
        {
            // Only marks the timer done; the runner still disposes it and starts its follow-up.
            isDone = true;
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            // Clears all settings, then hands the timer back to the pool. Recycle only keeps it if
            // the pool lists it as in use.
            isDone = true;
            callbacks.Clear();

            wait = 0;
            last = 0;
            left = 0;
            TID = 0;
            isUpdate = false;
            isFixed = false;
            pauseTime = null;
            isRealTime = false;
            isDontDestroyOnLoad = false;
            next = null;

            Singleton<ObjectPool<MTimer>>.Instance.Recycle(this);
        }

        /// <summary>
        /// Same reset as Dispose, except that it clears isDone and does not return the timer to the
        /// pool.
        /// </summary>
        public void Reset()
        {
            isDone = false;
            callbacks.Clear();

            wait = 0;
            last = 0;
            left = 0;
            TID = 0;
            isUpdate = false;
            isFixed = false;
            pauseTime = null;
            isRealTime = false;
            isDontDestroyOnLoad = false;
            next = null;
        }
    }
}
