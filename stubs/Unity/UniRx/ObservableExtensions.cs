// Stand-in for UniRx's Subscribe(...) overloads. This class sits in the global namespace on purpose: the game's files
// import both System and UniRx, and System.Reactive also declares Subscribe(...) in namespace System; extension
// methods of the global namespace are found before those of imported namespaces, so every file gets these, whether
// it imports System or not. An error without an onError handler is thrown, as in UniRx. They subscribe without
// System.Reactive's safeguard (SubscribeSafe), which would end the subscription when the subscriber throws.
using System;
using System.Reactive;

public static class ObservableExtensions
{
    public static IDisposable Subscribe<T>(this IObservable<T> source)
    {
        return source.SubscribeSafe(new AnonymousObserver<T>(_ => { }));
    }

    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
    {
        return source.SubscribeSafe(new AnonymousObserver<T>(onNext));
    }

    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
    {
        return source.SubscribeSafe(new AnonymousObserver<T>(onNext, onError));
    }

    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
    {
        return source.SubscribeSafe(new AnonymousObserver<T>(onNext, onCompleted));
    }

    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError,
        Action onCompleted)
    {
        return source.SubscribeSafe(new AnonymousObserver<T>(onNext, onError, onCompleted));
    }
}
