// Stand-in for UniRx's Observer.Create: an observer made of a callback (an error without a handler is thrown).
using System;

namespace UniRx
{
    public static class Observer
    {
        public static IObserver<T> Create<T>(Action<T> onNext)
        {
            return new System.Reactive.AnonymousObserver<T>(onNext);
        }
    }
}
