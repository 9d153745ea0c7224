// Stand-in for UniRx's frame operators and coroutine bridges: frames are player frames (the main-thread
// scheduler's frame queue); coroutines run on the player as coroutines of no script (they outlive scene loads, as
// on UniRx's MainThreadDispatcher) and are stopped when the subscription is disposed. FrameCountType only picks
// Unity's update phase and makes no difference here.
using System;
using System.Collections;
using System.Threading;
using UnityStandIn;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        // The number of frames since subscription, at the start of every later frame.
        public static IObservable<long> EveryUpdate()
        {
            return new MainThreadObservable<long>(observer =>
            {
                long count = 0;
                return MainThreadScheduler.Instance.EveryFrame(() => observer.OnNext(count++));
            });
        }

        // 0 after the given number of frames, then completes.
        public static IObservable<long> TimerFrame(int dueTimeFrameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return new MainThreadObservable<long>(observer =>
            {
                Action fire = () =>
                {
                    observer.OnNext(0L);
                    observer.OnCompleted();
                };
                if (dueTimeFrameCount <= 0)
                {
                    fire();
                    return Disposable.Empty;
                }
                return MainThreadScheduler.Instance.AfterFrames(dueTimeFrameCount, fire);
            });
        }

        // Each value, and the completion, come the given number of frames later; an error comes at once.
        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount,
            FrameCountType frameCountType = FrameCountType.Update)
        {
            if (frameCount <= 0) return source;
            return new MainThreadObservable<T>(observer =>
            {
                var pending = new CompositeDisposable();
                Action<Action> later = notify =>
                {
                    IDisposable work = null;
                    var done = false;
                    work = MainThreadScheduler.Instance.AfterFrames(frameCount, () =>
                    {
                        done = true;
                        if (work != null) pending.Remove(work);
                        notify();
                    });
                    if (!done) pending.Add(work);
                };
                var subscription = source.Subscribe(
                    value => later(() => observer.OnNext(value)),
                    observer.OnError,
                    () => later(observer.OnCompleted));
                return new CompositeDisposable(subscription, pending);
            });
        }

        // Passes a value on, then drops the values that follow it for the given number of frames.
        public static IObservable<T> ThrottleFirstFrame<T>(this IObservable<T> source, int frameCount,
            FrameCountType frameCountType = FrameCountType.Update)
        {
            return new MainThreadObservable<T>(observer =>
            {
                var open = true;
                var reopen = new System.Reactive.Disposables.SerialDisposable();
                var subscription = source.Subscribe(value =>
                {
                    if (!open) return;
                    open = false;
                    reopen.Disposable = MainThreadScheduler.Instance.AfterFrames(frameCount, () => open = true);
                    observer.OnNext(value);
                }, observer.OnError, observer.OnCompleted);
                return new CompositeDisposable(subscription, reopen);
            });
        }

        // Unit when the coroutine has run to its end.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return FromCoroutine(_ => coroutine());
        }

        // Unit when the coroutine has run to its end; the token is cancelled when the subscription is disposed.
        public static IObservable<Unit> FromCoroutine(Func<CancellationToken, IEnumerator> coroutine)
        {
            return new MainThreadObservable<Unit>(observer =>
            {
                var cancel = new CancellationTokenSource();
                return Run(Drive(coroutine(cancel.Token), cancel.Token, observer.OnError, () =>
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }), cancel);
            });
        }

        // The coroutine publishes through the observer it is given.
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine)
        {
            return new MainThreadObservable<T>(observer =>
            {
                var cancel = new CancellationTokenSource();
                var token = cancel.Token;
                var guarded = new System.Reactive.AnonymousObserver<T>(
                    value => { if (!token.IsCancellationRequested) observer.OnNext(value); },
                    error => { if (!token.IsCancellationRequested) observer.OnError(error); },
                    () => { if (!token.IsCancellationRequested) observer.OnCompleted(); });
                return Run(Drive(coroutine(guarded), token, guarded.OnError, null), cancel);
            });
        }

        // Something a coroutine can yield to wait for the stream to finish; Result holds its last value.
        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source)
        {
            return new ObservableYieldInstruction<T>(source);
        }

        static IDisposable Run(IEnumerator routine, CancellationTokenSource cancel)
        {
            var running = PlayerLoop.StartCoroutine(routine);
            return Disposable.Create(() =>
            {
                cancel.Cancel();
                PlayerLoop.StopCoroutine(running);
            });
        }

        // Steps the routine while not cancelled; an exception ends it through onError.
        static IEnumerator Drive(IEnumerator routine, CancellationToken token, Action<Exception> onError, Action onEnd)
        {
            while (!token.IsCancellationRequested)
            {
                bool hasNext;
                try
                {
                    hasNext = routine.MoveNext();
                }
                catch (Exception e)
                {
                    if (!token.IsCancellationRequested) onError(e);
                    yield break;
                }
                if (!hasNext)
                {
                    if (!token.IsCancellationRequested && onEnd != null) onEnd();
                    yield break;
                }
                yield return routine.Current;
            }
        }
    }

    public class ObservableYieldInstruction<T> : IEnumerator
    {
        readonly IDisposable _subscription;
        bool _done;
        T _result;
        Exception _error;

        public ObservableYieldInstruction(IObservable<T> source)
        {
            _subscription = source.Subscribe(value => _result = value, error =>
            {
                _error = error;
                _done = true;
            }, () => _done = true);
        }

        public T Result { get { return _result; } }

        public object Current { get { return null; } }

        // Keeps the coroutine waiting until the stream ends; an error is thrown into the waiting coroutine.
        public bool MoveNext()
        {
            if (!_done) return true;
            if (_error != null) throw _error;
            return false;
        }

        public void Reset()
        {
        }
    }
}
