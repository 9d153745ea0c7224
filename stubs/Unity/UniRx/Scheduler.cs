// Stand-in for UniRx's Scheduler.MainThread and the main-thread dispatcher: the player loop runs both queues at
// the start of each frame, in simulated time (UnityEngine.Time.time). Timed work runs at the first frame whose
// time has reached its due time; frame work counts player frames. Work queued while a frame is being run waits for
// the next frame. Other threads may queue work too. When the player is reset (its frame count goes back), work
// queued before the reset is dropped.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;

namespace UniRx
{
    public enum FrameCountType
    {
        Update,
        FixedUpdate,
        EndOfFrame,
    }

    public static class Scheduler
    {
        // Default for the time-based operators (Timer, Interval, Delay, Throttle, ThrottleFirst, Buffer).
        public static IScheduler MainThread
        {
            get { return MainThreadScheduler.Instance; }
        }
    }

    internal sealed class MainThreadScheduler : IScheduler, ISchedulerPeriodic, IStopwatchProvider, IServiceProvider
    {
        internal static readonly MainThreadScheduler Instance = new MainThreadScheduler();

        // Simulated frame times are float sums of 1/30: a due time this close to the clock counts as reached.
        const double Tolerance = 1e-4;
        static readonly DateTimeOffset Origin = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);

        readonly object _gate = new object();
        readonly List<TimedWork> _timed = new List<TimedWork>();
        readonly List<FrameWork> _frames = new List<FrameWork>();
        long _sequence;
        int _lastFrame;
        bool _hooked;

        static double Clock
        {
            get { return UnityEngine.Time.time; }
        }

        public DateTimeOffset Now
        {
            get { return Origin + TimeSpan.FromSeconds(Clock); }
        }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            return Enqueue(Clock, () => action(this, state));
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Enqueue(Clock + Math.Max(0d, dueTime.TotalSeconds), () => action(this, state));
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, dueTime - Now, action);
        }

        public IDisposable SchedulePeriodic<TState>(TState state, TimeSpan period, Func<TState, TState> action)
        {
            var seconds = Math.Max(0d, period.TotalSeconds);
            var current = state;
            var due = Clock + seconds;
            var serial = new System.Reactive.Disposables.SerialDisposable();
            Func<IDisposable> tick = null;
            tick = () =>
            {
                current = action(current);
                due += seconds;
                serial.Disposable = Enqueue(due, tick);
                return null;
            };
            serial.Disposable = Enqueue(due, tick);
            return serial;
        }

        public IStopwatch StartStopwatch()
        {
            return new SimulatedStopwatch(Clock);
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(ISchedulerPeriodic) || serviceType == typeof(IStopwatchProvider)) return this;
            return null;
        }

        // Runs the action at the start of a later frame (the next one when posted during a frame).
        internal IDisposable Post(Action action)
        {
            return Enqueue(Clock, () =>
            {
                action();
                return null;
            });
        }

        // Runs the action at the start of the frame that comes `frameCount` frames later (at least one).
        internal IDisposable AfterFrames(int frameCount, Action action)
        {
            return AddFrameWork(new FrameWork(this, Math.Max(1, frameCount), false, action));
        }

        // Runs the action at the start of every later frame until disposed.
        internal IDisposable EveryFrame(Action action)
        {
            return AddFrameWork(new FrameWork(this, 1, true, action));
        }

        // Callers hold _gate.
        void DropAll()
        {
            foreach (var work in _timed) work.Cancelled = true;
            foreach (var work in _frames) work.Cancelled = true;
            _timed.Clear();
            _frames.Clear();
        }

        IDisposable Enqueue(double due, Func<IDisposable> run)
        {
            EnsureHooked();
            var work = new TimedWork(this, due, run);
            lock (_gate)
            {
                NoticeReset();
                work.Sequence = _sequence++;
                _timed.Add(work);
            }
            return work;
        }

        IDisposable AddFrameWork(FrameWork work)
        {
            EnsureHooked();
            lock (_gate)
            {
                NoticeReset();
                _frames.Add(work);
            }
            return work;
        }

        void EnsureHooked()
        {
            lock (_gate)
            {
                if (_hooked) return;
                _hooked = true;
            }
            UnityStandIn.PlayerLoop.FrameStarted += OnFrameStarted;
        }

        // Callers hold _gate.
        void NoticeReset()
        {
            var frame = UnityEngine.Time.frameCount;
            if (frame < _lastFrame) DropAll();
            _lastFrame = frame;
        }

        void OnFrameStarted()
        {
            lock (_gate) NoticeReset();
            RunTimed();
            RunFrames();
        }

        void RunTimed()
        {
            var now = Clock;
            var due = new List<TimedWork>();
            lock (_gate)
            {
                for (var i = 0; i < _timed.Count; i++)
                {
                    if (_timed[i].Due <= now + Tolerance) due.Add(_timed[i]);
                }
                if (due.Count == 0) return;
                _timed.RemoveAll(w => w.Due <= now + Tolerance);
            }
            due.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Sequence.CompareTo(b.Sequence));
            foreach (var work in due)
            {
                Guard(work.Invoke);
            }
        }

        void RunFrames()
        {
            FrameWork[] snapshot;
            lock (_gate) snapshot = _frames.ToArray();
            foreach (var work in snapshot)
            {
                if (work.Cancelled) continue;
                work.Remaining--;
                if (work.Remaining > 0) continue;
                if (work.Repeat)
                {
                    work.Remaining = 1;
                }
                else
                {
                    work.Cancelled = true;
                    lock (_gate) _frames.Remove(work);
                }
                Guard(work.Action);
            }
        }

        // As on the Unity main-thread dispatcher, an exception thrown by queued work is logged and the frame goes on.
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        sealed class TimedWork : IDisposable
        {
            readonly MainThreadScheduler _owner;
            readonly Func<IDisposable> _run;
            IDisposable _inner;
            public readonly double Due;
            public long Sequence;
            public volatile bool Cancelled;

            public TimedWork(MainThreadScheduler owner, double due, Func<IDisposable> run)
            {
                _owner = owner;
                Due = due;
                _run = run;
            }

            public void Invoke()
            {
                if (Cancelled) return;
                var inner = _run();
                _inner = inner;
                if (Cancelled && inner != null) inner.Dispose();
            }

            public void Dispose()
            {
                if (Cancelled) return;
                Cancelled = true;
                lock (_owner._gate) _owner._timed.Remove(this);
                var inner = _inner;
                if (inner != null) inner.Dispose();
            }
        }

        sealed class FrameWork : IDisposable
        {
            readonly MainThreadScheduler _owner;
            public readonly bool Repeat;
            public readonly Action Action;
            public int Remaining;
            public volatile bool Cancelled;

            public FrameWork(MainThreadScheduler owner, int remaining, bool repeat, Action action)
            {
                _owner = owner;
                Remaining = remaining;
                Repeat = repeat;
                Action = action;
            }

            public void Dispose()
            {
                if (Cancelled) return;
                Cancelled = true;
                lock (_owner._gate) _owner._frames.Remove(this);
            }
        }

        sealed class SimulatedStopwatch : IStopwatch
        {
            readonly double _start;

            public SimulatedStopwatch(double start)
            {
                _start = start;
            }

            public TimeSpan Elapsed
            {
                get { return TimeSpan.FromSeconds(Math.Max(0d, Clock - _start)); }
            }
        }
    }
}
