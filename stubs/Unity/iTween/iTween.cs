// Stand-in for the iTween animation library: each tween is a component on its target that moves, scales or rotates
// the target's transform over "time" seconds in its Update, eased, optionally looping, and removes itself when done.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only three of iTween's ease types exist in this stub, while the library has many more. Any
    /// other ease type passed by name makes Enum.Parse throw.
    /// </summary>
    public enum EaseType
    {
        easeOutExpo,
        linear,
        easeOutSine,
    }

    /// <summary>
    /// The library's pingPong loop type is missing here, so only none and loop exist.
    /// </summary>
    public enum LoopType
    {
        none,
        loop,
    }

    private enum Kind
    {
        MoveTo,
        MoveAdd,
        ScaleTo,
        ScaleBy,
        RotateBy,
    }

    private const float DefaultTime = 1f;
    private const EaseType DefaultEase = EaseType.easeOutExpo;

    private static readonly List<iTween> Running = new List<iTween>();

    private GameObject _target;
    private Kind _kind;
    private string _tweenName;
    private float _time;
    private EaseType _ease;
    private LoopType _loop;
    private Hashtable _args;
    private bool _started;
    private bool _stopped;
    private float _elapsed;
    private Vector3 _from;
    private Vector3 _to;
    private Vector3 _applied;

    public static Hashtable Hash(params object[] args)
    {
        // iTween itself logs an error and returns null when given an odd number of arguments. This
        // stub throws an ArgumentException instead.
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash needs key/value pairs");
        }
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (var i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.MoveTo, args);
    }

    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, Kind.MoveAdd, args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ScaleTo, args);
    }

    public static void ScaleBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ScaleBy, args);
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.RotateBy, args);
    }

    // Stops every tween running on the target.
    public static void Stop(GameObject target)
    {
        foreach (var tween in Running.ToArray())
        {
            if (tween._target == target)
            {
                tween.Finish();
            }
        }
    }

    // Stops every tween launched with this "name", wherever it runs.
    public static void StopByName(string name)
    {
        foreach (var tween in Running.ToArray())
        {
            if (tween._tweenName == name)
            {
                tween.Finish();
            }
        }
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween._target = target;
        tween._kind = kind;
        tween._args = args;
        // Only name, time, easetype and looptype are read here, plus position, scale and x, y, z
        // in Begin. Other iTween arguments, such as delay, islocal or the oncomplete callbacks,
        // are ignored, unlike in the library.
        tween._tweenName = args.ContainsKey("name") ? (string)args["name"] : null;
        tween._time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : DefaultTime;
        tween._ease = args.ContainsKey("easetype") ? ToEase(args["easetype"]) : DefaultEase;
        tween._loop = args.ContainsKey("looptype") ? ToLoop(args["looptype"]) : LoopType.none;
        Running.Add(tween);
    }

    private static EaseType ToEase(object value)
    {
        return value is string s ? (EaseType)Enum.Parse(typeof(EaseType), s, true) : (EaseType)value;
    }

    private static LoopType ToLoop(object value)
    {
        return value is string s ? (LoopType)Enum.Parse(typeof(LoopType), s, true) : (LoopType)value;
    }

    private void Update()
    {
        if (_stopped)
        {
            return;
        }
        if (_target == null)
        {
            // The target is gone, or this is a copy made by Instantiate, which a tween does not survive.
            Finish();
            return;
        }
        if (!_started)
        {
            Begin();
        }
        _elapsed += Time.deltaTime;
        if (_time <= 0f || _elapsed >= _time)
        {
            Apply(1f);
            if (_loop == LoopType.loop && _time > 0f)
            {
                // Start the next lap from where this one ended, carrying the time left over.
                _elapsed -= _time * Mathf.Floor(_elapsed / _time);
                Begin();
                Apply(Ease(_elapsed / _time));
                return;
            }
            Finish();
            return;
        }
        Apply(Ease(_elapsed / _time));
    }

    // Takes the start and end values from the transform as it is when the tween starts to run.
    private void Begin()
    {
        _started = true;
        _applied = Vector3.zero;
        var t = _target.transform;
        switch (_kind)
        {
            case Kind.MoveTo:
                _from = t.position;
                _to = _args.ContainsKey("position") ? (Vector3)_args["position"] : Axes(_from);
                break;
            case Kind.ScaleTo:
                _from = t.localScale;
                _to = _args.ContainsKey("scale") ? (Vector3)_args["scale"] : Axes(_from);
                break;
            case Kind.ScaleBy:
                _from = t.localScale;
                var factor = Axes(Vector3.one);
                _to = new Vector3(_from.x * factor.x, _from.y * factor.y, _from.z * factor.z);
                break;
            case Kind.MoveAdd:
                _from = Vector3.zero;
                _to = Axes(Vector3.zero);
                break;
            case Kind.RotateBy:
                // RotateBy counts in whole turns.
                _from = Vector3.zero;
                _to = Axes(Vector3.zero) * 360f;
                break;
        }
    }

    // The "x", "y", "z" arguments, each falling back to the given value.
    private Vector3 Axes(Vector3 fallback)
    {
        return new Vector3(
            _args.ContainsKey("x") ? Convert.ToSingle(_args["x"]) : fallback.x,
            _args.ContainsKey("y") ? Convert.ToSingle(_args["y"]) : fallback.y,
            _args.ContainsKey("z") ? Convert.ToSingle(_args["z"]) : fallback.z);
    }

    private void Apply(float eased)
    {
        var value = _from + (_to - _from) * eased;
        var t = _target.transform;
        switch (_kind)
        {
            case Kind.MoveTo:
                t.position = value;
                break;
            case Kind.ScaleTo:
            case Kind.ScaleBy:
                t.localScale = value;
                break;
            case Kind.MoveAdd:
                t.position = t.position + (value - _applied);
                _applied = value;
                break;
            case Kind.RotateBy:
                var step = value - _applied;
                t.Rotate(step.x, step.y, step.z);
                _applied = value;
                break;
        }
    }

    private float Ease(float p)
    {
        switch (_ease)
        {
            case EaseType.linear:
                return p;
            case EaseType.easeOutSine:
                return Mathf.Sin(p * Mathf.PI / 2f);
            default:
                return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
        }
    }

    private void Finish()
    {
        _stopped = true;
        Running.Remove(this);
        Destroy(this);
    }

    private void OnDestroy()
    {
        _stopped = true;
        Running.Remove(this);
    }
}
