// Stand-in for UniRx.Toolkit.ObjectPool<T>: keeps returned components (deactivated) for reuse; Rent activates one
// or makes a new one through CreateInstance; Shrink destroys the surplus.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Toolkit
{
    public abstract class ObjectPool<T> where T : Component
    {
        Queue<T> _queue;

        protected abstract T CreateInstance();

        protected virtual void OnBeforeRent(T instance)
        {
            instance.gameObject.SetActive(true);
        }

        protected virtual void OnBeforeReturn(T instance)
        {
            instance.gameObject.SetActive(false);
        }

        protected virtual void OnClear(T instance)
        {
            if (instance == null) return;
            var gameObject = instance.gameObject;
            if (gameObject == null) return;
            UnityEngine.Object.Destroy(gameObject);
        }

        public T Rent()
        {
            T instance = null;
            while (_queue != null && _queue.Count > 0 && instance == null)
            {
                instance = _queue.Dequeue(); // pooled objects destroyed meanwhile (scene change) are skipped
            }
            if (instance == null) instance = CreateInstance();
            OnBeforeRent(instance);
            return instance;
        }

        public void Return(T instance)
        {
            if (instance == null) throw new ArgumentNullException("instance");
            if (_queue == null) _queue = new Queue<T>();
            OnBeforeReturn(instance);
            _queue.Enqueue(instance);
        }

        // Keeps instanceCountRatio of the pooled instances, but at least minSize, and destroys the rest.
        public void Shrink(float instanceCountRatio, int minSize, bool callOnBeforeRent = false)
        {
            if (_queue == null) return;
            var ratio = Math.Min(1f, Math.Max(0f, instanceCountRatio));
            var size = Math.Max(minSize, (int)(_queue.Count * ratio));
            while (_queue.Count > size)
            {
                var instance = _queue.Dequeue();
                if (callOnBeforeRent && instance != null) OnBeforeRent(instance);
                OnClear(instance);
            }
        }
    }
}
