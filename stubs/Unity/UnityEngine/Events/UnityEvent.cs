// Stand-in for Unity's UnityEngine.Events.UnityEvent: a list of listeners that Invoke calls in the order they were added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            if (call != null)
            {
                _listeners.Add(call);
            }
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners.Remove(call);
        }

        /// <summary>
        /// Unlike Unity, no inspector-set listeners are called.
        /// </summary>
        public void Invoke()
        {
            // A listener may add or remove listeners while it runs: call the ones present when the event fired.
            foreach (var listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }
}
