// Stand-in for UniRx's ObservableWWW: each subscription sends one request through UnityEngine.WWW (real HTTP, the
// address rewritten by TELRINIA_URL_MAP) and delivers the answer on the main thread at the start of a later
// player frame. An HTTP error status or a failed connection ends the stream with an error.
using System;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class ObservableWWW
    {
        public static IObservable<string> Get(string url)
        {
            return Rx.Select(Fetch(() => new WWW(url)), www => www.text);
        }

        public static IObservable<WWW> GetWWW(string url)
        {
            return Fetch(() => new WWW(url));
        }

        public static IObservable<WWW> PostWWW(string url, byte[] postData)
        {
            return Fetch(() => new WWW(url, postData));
        }

        static IObservable<WWW> Fetch(Func<WWW> send)
        {
            return Rx.Create<WWW>(observer =>
            {
                var www = send();
                IDisposable poll = null;
                poll = MainThreadScheduler.Instance.EveryFrame(() =>
                {
                    if (!www.isDone) return;
                    poll.Dispose();
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        observer.OnError(new Exception(www.error + " (" + www.url + ")\n" + www.text));
                        return;
                    }
                    observer.OnNext(www);
                    observer.OnCompleted();
                });
                return poll;
            });
        }
    }
}
