// Stand-in for Unity's UnityEngine.Animator (parameters, current state whose normalizedTime advances with the
// player's clock), AnimatorStateInfo, the legacy Animation component and ParticleSystem. Nothing moves on screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The clips are not available: every state lasts this long.
        const float StateLength = 1f;

        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly HashSet<string> _triggers = new HashSet<string>();
        RuntimeAnimatorController _controller;
        string _state = "Default";
        float _stateStart;
        float _stateOffset;

        public Animator()
        {
            _stateStart = Time.time;
        }

        // Assigning a controller starts it again from its entry state.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => _controller;
            set
            {
                _controller = value;
                _triggers.Clear();
                Enter("Default", 0f);
            }
        }

        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out var v) && v;
        public void SetInteger(string name, int value) => _ints[name] = value;
        public void SetFloat(string name, float value) => _floats[name] = value;
        public void SetTrigger(string name) => _triggers.Add(name);

        public void Play(string stateName) => Play(stateName, -1, 0f);

        public void Play(string stateName, int layer, float normalizedTime = 0f) =>
            Enter(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);

        void Enter(string stateName, float normalizedTime)
        {
            _state = stateName;
            _stateStart = Time.time;
            _stateOffset = normalizedTime;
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

        public int particleCount { get; private set; }
        public bool isPlaying => _playing && Time.time < _startTime + Duration;

        public void Play()
        {
            _playing = true;
            _startTime = Time.time;
            particleCount = 1;
        }

        public void Stop() => _playing = false;

        public void Clear() => particleCount = 0;
    }
}
