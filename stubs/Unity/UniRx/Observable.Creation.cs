// Stand-in for UniRx's Observable factories (Return, Empty, Merge, CombineLatest, Timer, Interval, Start, FromEvent):
// they forward to System.Reactive; time-based ones run on Scheduler.MainThread (simulated player time), as in Unity.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> Return<T>(T value)
        {
            return Rx.Return(value, ImmediateScheduler.Instance);
        }

        public static IObservable<T> Empty<T>()
        {
            return Rx.Empty<T>(ImmediateScheduler.Instance);
        }

        public static IObservable<T> Merge<T>(params IObservable<T>[] sources)
        {
            return Rx.Merge(sources);
        }

        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources)
        {
            return Rx.Merge(sources);
        }

        public static IObservable<TResult> CombineLatest<TLeft, TRight, TResult>(this IObservable<TLeft> left,
            IObservable<TRight> right, Func<TLeft, TRight, TResult> selector)
        {
            return Rx.CombineLatest(left, right, selector);
        }

        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Rx.Timer(dueTime, Scheduler.MainThread);
        }

        public static IObservable<long> Interval(TimeSpan period)
        {
            return Rx.Interval(period, Scheduler.MainThread);
        }

        // Runs the action once on the scheduler at call time; subscribers get Unit when it has run.
        public static IObservable<Unit> Start(Action action, IScheduler scheduler)
        {
            return Rx.Select(Rx.Start(action, scheduler), _ => Unit.Default);
        }

        public static IObservable<TEventArgs> FromEvent<TDelegate, TEventArgs>(Func<Action<TEventArgs>, TDelegate> conversion,
            Action<TDelegate> addHandler, Action<TDelegate> removeHandler)
        {
            return Rx.Create<TEventArgs>(observer =>
            {
                var handler = conversion(observer.OnNext);
                addHandler(handler);
                return Disposable.Create(() => removeHandler(handler));
            });
        }
    }
}
