// Stand-in for Unity's UnityEngine.Animator (parameters, current state whose normalizedTime advances with the
// player's clock), AnimatorStateInfo, the legacy Animation component and ParticleSystem. Nothing moves on screen.
// Without the controller files a trigger moves to the state named after it; what a state leads to when it ends and
// the animation events at its end come from UnityStandIn.AnimatorStates, registered from outside.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The clips are not available: every state lasts this long.
        const float StateLength = 1f;

        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        readonly List<string> _triggers = new List<string>();
        RuntimeAnimatorController _controller;
        string _state = "Default";
        float _stateStart;
        float _stateOffset;
        bool _stateEnded;

        public Animator()
        {
            _stateStart = Time.time;
        }

        // Assigning a controller starts it again from its entry state and its parameters' defaults (false).
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => _controller;
            set
            {
                _controller = value;
                _triggers.Clear();
                _bools.Clear();
                Enter("Default", 0f);
            }
        }

        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name)
        {
            if (!_triggers.Contains(name))
            {
                _triggers.Add(name);
            }
        }

        public void Play(string stateName) => Play(stateName, -1, 0f);

        public void Play(string stateName, int layer, float normalizedTime = 0f) =>
            Enter(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);

        void Enter(string stateName, float normalizedTime)
        {
            _state = stateName;
            _stateStart = Time.time;
            _stateOffset = normalizedTime;
            _stateEnded = false;
        }

        // The engine's animation step each frame: a set trigger takes its transition; a state that has played to its
        // end sends its animation events to the scripts on this object and moves on to its next state, if it has one.
        void Update()
        {
            if (_triggers.Count > 0)
            {
                var trigger = _triggers[0];
                _triggers.RemoveAt(0);
                Enter(trigger, 0f);
                return;
            }
            if (_stateEnded || GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                return;
            }
            _stateEnded = true;
            var ended = _state;
            if (!UnityStandIn.AnimatorStates.TryGet(ended, out var next, out var events))
            {
                return;
            }
            foreach (var animationEvent in events)
            {
                UnityStandIn.AnimatorStates.AddReceiver(gameObject, animationEvent);
                gameObject.SendMessage(animationEvent, null, SendMessageOptions.DontRequireReceiver);
            }
            if (next != null && _state == ended)
            {
                Enter(next, 0f);
            }
        }

        // A disabled animator starts again from its entry state, its triggers cleared.
        void OnDisable()
        {
            _triggers.Clear();
            Enter("Default", 0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(_state, _stateOffset + (Time.time - _stateStart) / StateLength, StateLength);
    }

    public struct AnimatorStateInfo
    {
        readonly string _name;

        internal AnimatorStateInfo(string name, float normalizedTime, float length)
        {
            _name = name;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public float normalizedTime { get; }
        public float length { get; }

        public bool IsName(string name) => name == _name;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        // Length of one emission cycle when the system does not loop.
        const float Duration = 5f;
        float _startTime;
        bool _playing;

        public bool isPlaying => _playing && Time.time < _startTime + Duration;

        public void Play()
        {
            _playing = true;
            _startTime = Time.time;
        }

        public void Stop() => _playing = false;

        // Particles are not simulated one by one: there are none alive to remove, and emission goes on as before.
        public void Clear()
        {
        }
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    // What the game's animator controller files held, as far as the scripts wait on it: per state name, the state it
    // moves on to when it has played to its end (null: it stays) and the animation events sent at its end; and the
    // scripts the animated objects carry to receive those events, with the links their prefab gave them.
    public static class AnimatorStates
    {
        static readonly Dictionary<string, (string Next, string[] Events)> States = new Dictionary<string, (string, string[])>();
        static readonly Dictionary<System.Type, System.Action<Component>> Receivers = new Dictionary<System.Type, System.Action<Component>>();

        public static void Define(string state, string next, params string[] endEvents)
        {
            States[state] = (next, endEvents ?? new string[0]);
        }

        public static void DefineReceiver<T>(System.Action<T> link) where T : MonoBehaviour
        {
            Receivers[typeof(T)] = c => link((T)c);
        }

        // An event's receiving script that the object lacks is added, as its prefab held it.
        internal static void AddReceiver(GameObject animated, string animationEvent)
        {
            foreach (var receiver in Receivers)
            {
                if (Engine.FindMethod(receiver.Key, animationEvent, 0) != null && animated.FindComponent(receiver.Key) == null)
                {
                    receiver.Value(animated.AddComponent(receiver.Key));
                }
            }
        }

        internal static bool TryGet(string state, out string next, out string[] endEvents)
        {
            var found = States.TryGetValue(state, out var entry);
            next = entry.Next;
            endEvents = entry.Events;
            return found;
        }
    }
}
