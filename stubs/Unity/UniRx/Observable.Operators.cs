// Stand-in for UniRx's standard operators: each forwards to System.Reactive; time-based ones default to
// Scheduler.MainThread (simulated player time), as in Unity. ThrottleFirst, CatchIgnore, Share and
// ObserveOnMainThread are UniRx's own and are written here.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            return Rx.Select(source, selector);
        }

        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector)
        {
            return Rx.SelectMany(source, selector);
        }

        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source, Func<T, IEnumerable<TResult>> selector)
        {
            return Rx.SelectMany(source, selector);
        }

        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources)
        {
            return Rx.Switch(sources);
        }

        public static IObservable<T> Merge<T>(this IObservable<T> first, IObservable<T> second)
        {
            return Rx.Merge(first, second);
        }

        public static IObservable<TResult> Zip<TLeft, TRight, TResult>(this IObservable<TLeft> left, IObservable<TRight> right,
            Func<TLeft, TRight, TResult> selector)
        {
            return Rx.Zip(left, right, selector);
        }

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count)
        {
            return Rx.Skip(source, count);
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return Rx.Take(source, count);
        }

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.TakeWhile(source, predicate);
        }

        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other)
        {
            return Rx.TakeUntil(source, other);
        }

        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return Rx.FirstAsync(source);
        }

        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.FirstAsync(source, predicate);
        }

        public static IObservable<T> FirstOrDefault<T>(this IObservable<T> source)
        {
            return Rx.FirstOrDefaultAsync(source);
        }

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source)
        {
            return Rx.DistinctUntilChanged(source);
        }

        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count)
        {
            return Rx.Buffer(source, count);
        }

        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count, int skip)
        {
            return Rx.Buffer(source, count, skip);
        }

        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, TimeSpan timeSpan)
        {
            return Rx.Buffer(source, timeSpan, Scheduler.MainThread);
        }

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Delay(source, dueTime, Scheduler.MainThread);
        }

        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Throttle(source, dueTime, Scheduler.MainThread);
        }

        // Passes a value on, then drops the values that follow it within dueTime.
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Create<T>(observer =>
            {
                var gate = new object();
                var open = true;
                var reopen = new System.Reactive.Disposables.SerialDisposable();
                var subscription = source.Subscribe(value =>
                {
                    lock (gate)
                    {
                        if (!open) return;
                        open = false;
                    }
                    reopen.Disposable = Scheduler.MainThread.Schedule(dueTime, () =>
                    {
                        lock (gate) open = true;
                    });
                    observer.OnNext(value);
                }, observer.OnError, observer.OnCompleted);
                return new CompositeDisposable(subscription, reopen);
            });
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext)
        {
            return Rx.Do(source, onNext);
        }

        public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler)
            where TException : Exception
        {
            return Rx.Catch(source, errorHandler);
        }

        // Ends the stream quietly on an error, after handing the error to errorAction.
        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction)
            where TException : Exception
        {
            return Rx.Catch<T, TException>(source, e =>
            {
                errorAction(e);
                return Empty<T>();
            });
        }

        // One subscription to the source, shared by all subscribers while there is at least one.
        public static IObservable<T> Share<T>(this IObservable<T> source)
        {
            return Rx.RefCount(Rx.Publish(source));
        }

        // Delivers each notification at the start of the next player frame, on the main thread.
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return new MainThreadObservable<T>(observer =>
            {
                var disposed = false;
                Action<Action> post = notify => MainThreadScheduler.Instance.Post(() =>
                {
                    if (!disposed) notify();
                });
                var subscription = source.Subscribe(
                    value => post(() => observer.OnNext(value)),
                    error => post(() => observer.OnError(error)),
                    () => post(observer.OnCompleted));
                return Disposable.Create(() =>
                {
                    disposed = true;
                    subscription.Dispose();
                });
            });
        }

        // A stream run from the player (the main-thread queue or a coroutine). As on UniRx, an exception thrown by a
        // subscriber ends no subscription: it goes up to the player, which logs it (Debug.LogException) and goes on
        // with its next work; a coroutine it comes out of ends. (System.Reactive's Create would end the subscription.)
        sealed class MainThreadObservable<T> : IObservable<T>
        {
            readonly Func<IObserver<T>, IDisposable> _subscribe;

            public MainThreadObservable(Func<IObserver<T>, IDisposable> subscribe)
            {
                _subscribe = subscribe;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                return _subscribe(observer);
            }
        }
    }
}
