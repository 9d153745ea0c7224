// Stand-in for UniRx's disposables: CompositeDisposable (a bag of subscriptions, also usable as an
// ICollection<IDisposable>) and Disposable.Empty/Create.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = new ActionDisposable(null);

        public static IDisposable Create(Action disposeAction)
        {
            return new ActionDisposable(disposeAction);
        }

        sealed class ActionDisposable : IDisposable
        {
            Action _action;

            public ActionDisposable(Action action)
            {
                _action = action;
            }

            public void Dispose()
            {
                var action = System.Threading.Interlocked.Exchange(ref _action, null);
                if (action != null) action();
            }
        }
    }

    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly object _gate = new object();
        readonly List<IDisposable> _disposables;
        bool _isDisposed;

        public CompositeDisposable()
        {
            _disposables = new List<IDisposable>();
        }

        public CompositeDisposable(params IDisposable[] disposables)
        {
            _disposables = new List<IDisposable>(disposables);
        }

        public bool IsDisposed { get { return _isDisposed; } }

        public int Count
        {
            get { lock (_gate) return _disposables.Count; }
        }

        public bool IsReadOnly { get { return false; } }

        // Adding to a disposed bag disposes the item at once.
        public void Add(IDisposable item)
        {
            if (item == null) throw new ArgumentNullException("item");
            lock (_gate)
            {
                if (!_isDisposed)
                {
                    _disposables.Add(item);
                    return;
                }
            }
            item.Dispose();
        }

        // Removing an item also disposes it.
        public bool Remove(IDisposable item)
        {
            if (item == null) throw new ArgumentNullException("item");
            bool removed;
            lock (_gate)
            {
                removed = !_isDisposed && _disposables.Remove(item);
            }
            if (removed) item.Dispose();
            return removed;
        }

        // Disposes every item; the bag stays usable.
        public void Clear()
        {
            IDisposable[] items;
            lock (_gate)
            {
                items = _disposables.ToArray();
                _disposables.Clear();
            }
            foreach (var item in items) item.Dispose();
        }

        public void Dispose()
        {
            IDisposable[] items;
            lock (_gate)
            {
                if (_isDisposed) return;
                _isDisposed = true;
                items = _disposables.ToArray();
                _disposables.Clear();
            }
            foreach (var item in items) item.Dispose();
        }

        /// <summary>
        /// This stub just searches the list when the item is null, whereas UniRx throws
        /// ArgumentNullException for a null item.
        /// </summary>
        public bool Contains(IDisposable item)
        {
            lock (_gate) return _disposables.Contains(item);
        }

        public void CopyTo(IDisposable[] array, int arrayIndex)
        {
            lock (_gate) _disposables.CopyTo(array, arrayIndex);
        }

        public IEnumerator<IDisposable> GetEnumerator()
        {
            lock (_gate) return new List<IDisposable>(_disposables).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
