// Stand-in for Unity's coroutine scheduler and yield instructions (YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, Coroutine, AsyncOperation).
// A coroutine runs to its first yield at once; null, WaitForFixedUpdate, WaitForSeconds, a Coroutine and an
// AsyncOperation resume it after the Update of a later frame, WaitForEndOfFrame at the end of the frame, and a yielded
// IEnumerator runs nested in it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // A yield that keeps the coroutine waiting while keepWaiting is true (checked once a frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    // A running coroutine; yielding it waits until it has finished.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Func<bool> m_Ready;
        internal Coroutine m_WaitingOn;
        internal bool m_AtEndOfFrame;
        internal int m_ResumeFrame;

        internal Coroutine()
        {
        }
    }

    // Something that finishes on a later frame (a scene load, an asset or web request); a coroutine can wait for it.
    public class AsyncOperation : YieldInstruction
    {
        private bool _done;
        private float _progress;

        public virtual bool isDone
        {
            get { return _done; }
        }

        public float progress
        {
            get { return isDone ? 1f : _progress; }
        }

        protected internal void SetProgress(float value)
        {
            _progress = value;
        }

        protected internal void Complete()
        {
            _done = true;
        }
    }
}

namespace UnityStandIn
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        // Set by the player loop while it runs the end-of-frame part of a frame.
        internal static bool InFrame;
        internal static bool AtEndOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            Running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co == null)
            {
                return;
            }
            co.m_Done = true;
            Running.Remove(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in Running.Where(c => ReferenceEquals(c.m_Owner, owner)).ToList())
            {
                Stop(co);
            }
        }

        internal static void Clear()
        {
            foreach (var co in Running.ToList())
            {
                Stop(co);
            }
        }

        private static bool OwnerGone(Coroutine co)
        {
            return !ReferenceEquals(co.m_Owner, null) && (!UnityEngine.Object.IsAlive(co.m_Owner) || !Engine.IsLiveActive(co.m_Owner.gameObject));
        }

        // Runs the coroutine until its next real wait.
        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    Stop(co);
                    // A coroutine waiting for this one goes on at once.
                    foreach (var waiting in Running.Where(c => ReferenceEquals(c.m_WaitingOn, co)).ToList())
                    {
                        if (!waiting.m_Done && !OwnerGone(waiting))
                        {
                            waiting.m_WaitingOn = null;
                            waiting.m_Ready = null;
                            Advance(waiting);
                        }
                    }
                    return;
                }
                var top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(co);
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                if (Wait(co, top.Current))
                {
                    return;
                }
            }
        }

        // Sets up the wait for a yielded value; false when the value is a nested routine that runs at once.
        private static bool Wait(Coroutine co, object yielded)
        {
            var frame = Time.frameCount;
            co.m_AtEndOfFrame = false;
            co.m_WaitingOn = null;
            co.m_ResumeFrame = frame + 1;
            switch (yielded)
            {
                case WaitForSeconds wait:
                    var due = Time.time + wait.m_Seconds;
                    co.m_Ready = () => Time.time + 1e-4f >= due;
                    return true;
                case WaitForEndOfFrame _:
                    co.m_AtEndOfFrame = true;
                    co.m_ResumeFrame = InFrame && !AtEndOfFrame ? frame : frame + 1;
                    co.m_Ready = null;
                    return true;
                case Coroutine other:
                    co.m_Ready = () => other.m_Done;
                    co.m_WaitingOn = other;
                    co.m_ResumeFrame = frame;
                    return true;
                case AsyncOperation operation:
                    co.m_Ready = () => operation.isDone;
                    return true;
                case IEnumerator nested:
                    co.m_Stack.Push(nested);
                    return false;
                default:
                    co.m_Ready = null;
                    return true;
            }
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (var co in Running.ToList())
            {
                if (co.m_Done || co.m_AtEndOfFrame != endOfFrame || Time.frameCount < co.m_ResumeFrame)
                {
                    continue;
                }
                if (OwnerGone(co))
                {
                    Stop(co);
                    continue;
                }
                if (co.m_Ready != null && !co.m_Ready())
                {
                    continue;
                }
                co.m_Ready = null;
                co.m_WaitingOn = null;
                Advance(co);
            }
        }

        // After the frame's Update.
        internal static void ResumeAfterUpdate()
        {
            Resume(false);
        }

        internal static void ResumeAtEndOfFrame()
        {
            Resume(true);
        }
    }
}
