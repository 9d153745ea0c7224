// Stand-in for UniRx's Subject<T> and BehaviorSubject<T>: hot multicast streams. As in UniRx, OnNext may be called
// again from inside a subscriber (each call goes to the observers present when it started), nothing is serialised,
// and a finished subject answers later subscribers with its end at once.
using System;

namespace UniRx
{
    public class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        readonly object _gate = new object();
        IObserver<T>[] _observers = new IObserver<T>[0];
        bool _isStopped;
        /// <summary>
        /// Once set, OnNext, OnError and OnCompleted return quietly in this stub, whereas UniRx's
        /// Subject throws ObjectDisposedException from each of them after Dispose.
        /// </summary>
        bool _isDisposed;
        Exception _error;

        public void OnNext(T value)
        {
            if (_isStopped || _isDisposed) return;
            foreach (var observer in _observers)
            {
                observer.OnNext(value);
            }
        }

        public void OnError(Exception error)
        {
            if (error == null) throw new ArgumentNullException("error");
            IObserver<T>[] observers;
            lock (_gate)
            {
                if (_isStopped || _isDisposed) return;
                _isStopped = true;
                _error = error;
                observers = _observers;
                _observers = new IObserver<T>[0];
            }
            foreach (var observer in observers)
            {
                observer.OnError(error);
            }
        }

        public void OnCompleted()
        {
            IObserver<T>[] observers;
            lock (_gate)
            {
                if (_isStopped || _isDisposed) return;
                _isStopped = true;
                observers = _observers;
                _observers = new IObserver<T>[0];
            }
            foreach (var observer in observers)
            {
                observer.OnCompleted();
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException("observer");
            Exception error;
            lock (_gate)
            {
                if (_isDisposed) throw new ObjectDisposedException("Subject");
                if (!_isStopped)
                {
                    AddObserver(observer);
                    return new Subscription(this, observer);
                }
                error = _error;
            }
            if (error != null) observer.OnError(error);
            else observer.OnCompleted();
            return Disposable.Empty;
        }

        public void Dispose()
        {
            lock (_gate)
            {
                _isDisposed = true;
                _observers = new IObserver<T>[0];
            }
        }

        // Callers hold _gate.
        void AddObserver(IObserver<T> observer)
        {
            var next = new IObserver<T>[_observers.Length + 1];
            Array.Copy(_observers, next, _observers.Length);
            next[_observers.Length] = observer;
            _observers = next;
        }

        void RemoveObserver(IObserver<T> observer)
        {
            lock (_gate)
            {
                var index = Array.IndexOf(_observers, observer);
                if (index < 0) return;
                var next = new IObserver<T>[_observers.Length - 1];
                Array.Copy(_observers, 0, next, 0, index);
                Array.Copy(_observers, index + 1, next, index, _observers.Length - index - 1);
                _observers = next;
            }
        }

        internal bool TryAddObserver(IObserver<T> observer, out IDisposable subscription, out Exception error)
        {
            lock (_gate)
            {
                if (_isDisposed) throw new ObjectDisposedException("Subject");
                error = _error;
                if (_isStopped)
                {
                    subscription = Disposable.Empty;
                    return false;
                }
                AddObserver(observer);
                subscription = new Subscription(this, observer);
                return true;
            }
        }

        sealed class Subscription : IDisposable
        {
            Subject<T> _parent;
            readonly IObserver<T> _observer;

            public Subscription(Subject<T> parent, IObserver<T> observer)
            {
                _parent = parent;
                _observer = observer;
            }

            public void Dispose()
            {
                var parent = _parent;
                _parent = null;
                if (parent != null) parent.RemoveObserver(_observer);
            }
        }
    }

    // Keeps the latest value and gives it to every new subscriber first.
    public class BehaviorSubject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        readonly Subject<T> _subject = new Subject<T>();
        readonly object _gate = new object();
        T _value;
        Exception _error;

        public BehaviorSubject(T defaultValue)
        {
            _value = defaultValue;
        }

        public T Value
        {
            get
            {
                // After Dispose this stub still returns the last value, whereas UniRx's
                // BehaviorSubject throws ObjectDisposedException.
                if (_error != null) throw _error;
                return _value;
            }
        }

        public void OnNext(T value)
        {
            lock (_gate)
            {
                // Only an error blocks the update, so after OnCompleted this stub still changes
                // Value though no subscriber hears it, whereas UniRx ignores OnNext once the
                // subject has stopped.
                if (_error != null) return;
                _value = value;
            }
            _subject.OnNext(value);
        }

        public void OnError(Exception error)
        {
            lock (_gate)
            {
                // An error given after OnCompleted is still kept, so Value throws it, whereas
                // UniRx ignores OnError once the subject has stopped.
                if (_error == null) _error = error;
            }
            _subject.OnError(error);
        }

        public void OnCompleted()
        {
            _subject.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException("observer");
            IDisposable subscription;
            Exception error;
            T current;
            bool added;
            lock (_gate)
            {
                added = _subject.TryAddObserver(observer, out subscription, out error);
                current = _value;
            }
            if (added) observer.OnNext(current);
            else if (error != null) observer.OnError(error);
            else observer.OnCompleted();
            return subscription;
        }

        public void Dispose()
        {
            _subject.Dispose();
        }
    }
}
