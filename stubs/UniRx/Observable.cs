// Stand-in for the UniRx reactive library: Observable.Timer on the engine stand-in's frame time
// (a runner MonoBehaviour on a hidden object kept across scenes), RepeatSafe, SkipWhile,
// Subscribe, AddTo and ObservableWWW.GetWWW. Only what src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    // An observable made from its subscribe function, and an observer made from its three handlers.
    class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
    }

    class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> next; readonly Action<Exception> error; readonly Action completed;
        public AnonymousObserver(Action<T> next, Action<Exception> error, Action completed)
        {
            this.next = next; this.error = error; this.completed = completed;
        }
        public void OnNext(T value) { next(value); }
        public void OnError(Exception e) { error(e); }
        public void OnCompleted() { completed(); }
    }

    class Disposable : IDisposable
    {
        Action dispose;
        public Disposable(Action dispose) { this.dispose = dispose; }
        public void Dispose() { var d = dispose; dispose = null; if (d != null) d(); }
    }

    // Runs the frame-time timers and the WWW fetches.
    class MainThreadRunner : MonoBehaviour
    {
        class Due { public float left; public Action action; }
        static MainThreadRunner instance;
        readonly List<Due> dues = new List<Due>();

        public static MainThreadRunner Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("[UniRx]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainThreadRunner>();
                }
                return instance;
            }
        }

        // Calls action once after the given time; disposing cancels it.
        public IDisposable Schedule(float seconds, Action action)
        {
            var due = new Due { left = seconds, action = action };
            dues.Add(due);
            return new Disposable(() => dues.Remove(due));
        }

        void Update()
        {
            var dt = Time.deltaTime;
            foreach (var due in dues.ToArray())
            {
                due.left -= dt;
                if (due.left > 0 || !dues.Remove(due)) continue;
                try { due.action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public static class Observable
    {
        // Emits 0 once after dueTime of frame time, then completes.
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new AnonymousObservable<long>(o => MainThreadRunner.Instance.Schedule((float)dueTime.TotalSeconds, () =>
            {
                o.OnNext(0);
                o.OnCompleted();
            }));
        }

        // Subscribes to source again each time it completes, until disposed.
        public static IObservable<T> RepeatSafe<T>(this IObservable<T> source)
        {
            return new AnonymousObservable<T>(o =>
            {
                IDisposable current = null;
                var stopped = false;
                Action run = null;
                run = () =>
                {
                    if (stopped) return;
                    current = source.Subscribe(new AnonymousObserver<T>(o.OnNext, o.OnError, () => run()));
                    if (stopped) current.Dispose();
                };
                run();
                return new Disposable(() => { stopped = true; if (current != null) current.Dispose(); });
            });
        }

        // Drops values while predicate holds; passes every value after the first one that fails it.
        public static IObservable<T> SkipWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new AnonymousObservable<T>(o =>
            {
                var skipping = true;
                return source.Subscribe(new AnonymousObserver<T>(v =>
                {
                    if (skipping && predicate(v)) return;
                    skipping = false;
                    o.OnNext(v);
                }, o.OnError, o.OnCompleted));
            });
        }
    }

    public static class ObservableExtensions
    {
        // An error with no handler is thrown, as there is no one to tell.
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            var stopped = false;
            var d = source.Subscribe(new AnonymousObserver<T>(v => { if (!stopped) onNext(v); }, e => { throw e; }, () => { }));
            return new Disposable(() => { stopped = true; d.Dispose(); });
        }
    }

    public static class DisposableExtensions
    {
        // Disposes when the object is destroyed (at once if it already is).
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            var trigger = gameObject.GetComponent<DisposeOnDestroy>();
            if (trigger == null) trigger = gameObject.AddComponent<DisposeOnDestroy>();
            trigger.items.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            return component == null ? AddTo(disposable, (GameObject)null) : AddTo(disposable, component.gameObject);
        }
    }

    class DisposeOnDestroy : MonoBehaviour
    {
        internal readonly List<IDisposable> items = new List<IDisposable>();
        void OnDestroy() { foreach (var d in items) d.Dispose(); items.Clear(); }
    }

    public static class ObservableWWW
    {
        // Fetches url with the engine's WWW and emits it once done.
        public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return new AnonymousObservable<WWW>(o =>
            {
                var stopped = false;
                MainThreadRunner.Instance.StartCoroutine(Fetch(url, www =>
                {
                    if (stopped) return;
                    o.OnNext(www);
                    o.OnCompleted();
                }));
                return new Disposable(() => stopped = true);
            });
        }

        static IEnumerator Fetch(string url, Action<WWW> done)
        {
            var www = new WWW(url);
            yield return www;
            done(www);
        }
    }
}
