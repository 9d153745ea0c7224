// Stand-in for UniRx's AddTo: ties a subscription to a bag or to the life of a GameObject (disposed when the object
// is destroyed, through the ObservableDestroyTrigger component on it).
using System;
using System.Collections.Generic;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException("disposable");
            if (container == null) throw new ArgumentNullException("container");
            container.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException("disposable");
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            ObservableDestroyTrigger.GetOrAdd(gameObject).AddDisposableOnDestroy(disposable);
            return disposable;
        }
    }
}
