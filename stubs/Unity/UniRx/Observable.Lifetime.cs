// Stand-in for UniRx's GameObject-lifetime operators: TakeUntilDestroy ends a stream when the object is destroyed;
// RepeatUntilDestroy subscribes again each time the stream completes, until the object is destroyed (a stream
// that completes in the frame it was subscribed waits for the next frame, so it cannot spin).
using System;
using UniRx.Triggers;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, GameObject target)
        {
            return Rx.TakeUntil(source, target.OnDestroyAsObservable());
        }

        public static IObservable<T> RepeatUntilDestroy<T>(this IObservable<T> source, GameObject target)
        {
            return Rx.Create<T>(observer =>
            {
                var stopped = false;
                var current = new System.Reactive.Disposables.SerialDisposable();
                var destroyed = target.OnDestroyAsObservable().Subscribe(_ =>
                {
                    if (stopped) return;
                    stopped = true;
                    current.Dispose();
                    observer.OnCompleted();
                });
                Action subscribe = null;
                subscribe = () =>
                {
                    if (stopped) return;
                    var subscribedFrame = Time.frameCount;
                    var inner = new System.Reactive.Disposables.SingleAssignmentDisposable();
                    current.Disposable = inner;
                    inner.Disposable = source.Subscribe(observer.OnNext, observer.OnError, () =>
                    {
                        if (stopped) return;
                        if (target == null)
                        {
                            stopped = true;
                            observer.OnCompleted();
                        }
                        else if (Time.frameCount == subscribedFrame)
                        {
                            current.Disposable = MainThreadScheduler.Instance.AfterFrames(1, subscribe);
                        }
                        else
                        {
                            subscribe();
                        }
                    });
                };
                subscribe();
                return Disposable.Create(() =>
                {
                    stopped = true;
                    destroyed.Dispose();
                    current.Dispose();
                });
            });
        }
    }
}
