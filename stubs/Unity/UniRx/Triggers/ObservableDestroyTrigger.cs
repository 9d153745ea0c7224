// Stand-in for UniRx.Triggers.ObservableDestroyTrigger: disposes what AddTo(gameObject) handed it and raises
// OnDestroyAsObservable when its GameObject is destroyed. A trigger added to an inactive object (which gets no
// Awake, hence no OnDestroy, in Unity) is watched each frame instead until the object wakes or is destroyed.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        bool _awakeCalled;
        bool _calledDestroy;
        bool _monitored;
        Subject<Unit> _onDestroy;
        CompositeDisposable _disposablesOnDestroy;

        void Awake()
        {
            _awakeCalled = true;
        }

        void OnDestroy()
        {
            ForceRaiseOnDestroy();
        }

        public IObservable<Unit> OnDestroyAsObservable()
        {
            if (this == null || _calledDestroy) return Observable.Return(Unit.Default);
            return _onDestroy ?? (_onDestroy = new Subject<Unit>());
        }

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (_calledDestroy)
            {
                disposable.Dispose();
                return;
            }
            if (_disposablesOnDestroy == null) _disposablesOnDestroy = new CompositeDisposable();
            _disposablesOnDestroy.Add(disposable);
        }

        public void ForceRaiseOnDestroy()
        {
            if (_calledDestroy) return;
            _calledDestroy = true;
            if (_disposablesOnDestroy != null) _disposablesOnDestroy.Dispose();
            if (_onDestroy != null)
            {
                _onDestroy.OnNext(Unit.Default);
                _onDestroy.OnCompleted();
            }
        }

        internal static ObservableDestroyTrigger GetOrAdd(GameObject gameObject)
        {
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            // The watch here checks at the start of each player frame, while UniRx's own watch
            // runs at the end of the frame.
            if (!trigger._awakeCalled && !trigger._monitored)
            {
                trigger._monitored = true;
                IDisposable watch = null;
                watch = MainThreadScheduler.Instance.EveryFrame(() =>
                {
                    if (trigger._calledDestroy || trigger._awakeCalled)
                    {
                        watch.Dispose();
                    }
                    else if (gameObject == null)
                    {
                        watch.Dispose();
                        trigger.ForceRaiseOnDestroy();
                    }
                });
            }
            return trigger;
        }
    }
}
