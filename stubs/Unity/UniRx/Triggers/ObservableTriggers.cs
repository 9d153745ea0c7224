// Stand-in for UniRx.Triggers' trigger components: MonoBehaviours that turn Unity's messages on their GameObject
// (Update, OnEnable, 2D trigger contacts, pointer clicks, OnDestroy) into observables. When the GameObject is
// destroyed their streams complete, so subscriptions made through them end with the object.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public abstract class ObservableTriggerBase : MonoBehaviour
    {
        bool _calledDestroy;

        protected bool CalledDestroy { get { return _calledDestroy; } }

        protected void OnDestroy()
        {
            if (_calledDestroy) return;
            _calledDestroy = true;
            RaiseOnCompletedOnDestroy();
        }

        protected abstract void RaiseOnCompletedOnDestroy();

        protected IObservable<T> Stream<T>(ref Subject<T> subject)
        {
            if (_calledDestroy) return Observable.Empty<T>();
            return subject ?? (subject = new Subject<T>());
        }

        protected static void Complete<T>(Subject<T> subject)
        {
            if (subject != null) subject.OnCompleted();
        }
    }

    public class ObservableUpdateTrigger : ObservableTriggerBase
    {
        Subject<Unit> _update;

        void Update()
        {
            if (_update != null) _update.OnNext(Unit.Default);
        }

        public IObservable<Unit> UpdateAsObservable()
        {
            return Stream(ref _update);
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            Complete(_update);
        }
    }

    public class ObservableEnableTrigger : ObservableTriggerBase
    {
        /// <summary>
        /// UniRx's trigger of this name also streams OnDisable; this stub has only OnEnable.
        /// </summary>
        Subject<Unit> _onEnable;

        void OnEnable()
        {
            if (_onEnable != null) _onEnable.OnNext(Unit.Default);
        }

        public IObservable<Unit> OnEnableAsObservable()
        {
            return Stream(ref _onEnable);
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            Complete(_onEnable);
        }
    }

    public class ObservableTrigger2DTrigger : ObservableTriggerBase
    {
        Subject<Collider2D> _onTriggerEnter2D;
        Subject<Collider2D> _onTriggerStay2D;
        Subject<Collider2D> _onTriggerExit2D;

        void OnTriggerEnter2D(Collider2D other)
        {
            if (_onTriggerEnter2D != null) _onTriggerEnter2D.OnNext(other);
        }

        void OnTriggerStay2D(Collider2D other)
        {
            if (_onTriggerStay2D != null) _onTriggerStay2D.OnNext(other);
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (_onTriggerExit2D != null) _onTriggerExit2D.OnNext(other);
        }

        public IObservable<Collider2D> OnTriggerEnter2DAsObservable()
        {
            return Stream(ref _onTriggerEnter2D);
        }

        public IObservable<Collider2D> OnTriggerStay2DAsObservable()
        {
            return Stream(ref _onTriggerStay2D);
        }

        public IObservable<Collider2D> OnTriggerExit2DAsObservable()
        {
            return Stream(ref _onTriggerExit2D);
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            Complete(_onTriggerEnter2D);
            Complete(_onTriggerStay2D);
            Complete(_onTriggerExit2D);
        }
    }

    // Receives the EventSystem's pointer events for its GameObject (a dim background image, for instance).
    public class ObservableEventTrigger : ObservableTriggerBase, IPointerClickHandler
    {
        /// <summary>
        /// Only pointer clicks are handled here; UniRx's ObservableEventTrigger also implements the
        /// EventSystem's other handlers (enter, exit, down, up, drag and more), each with its own
        /// stream.
        /// </summary>
        Subject<PointerEventData> _onPointerClick;

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (_onPointerClick != null) _onPointerClick.OnNext(eventData);
        }

        public IObservable<PointerEventData> OnPointerClickAsObservable()
        {
            return Stream(ref _onPointerClick);
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            Complete(_onPointerClick);
        }
    }
}
