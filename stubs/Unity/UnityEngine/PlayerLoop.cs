// Stand-in for Unity's player: runs the scripts frame by frame in simulated time (1/30 s a frame). Each frame: a
// pending scene load, time advances, FrameStarted, Start of new scripts, Update, coroutines, LateUpdate, end-of-frame
// coroutines, the frame's Destroy calls, FrameEnded. While paused (the app in the background) no frame runs.
using System;
using System.Collections;
using UnityEngine;

namespace UnityStandIn
{
    public static class PlayerLoop
    {
        public const float FrameSeconds = 1f / 30f;

        // Raised at the start of each frame, after Time has advanced and before Update.
        public static event Action FrameStarted;

        // Raised after LateUpdate and the frame's destruction.
        public static event Action FrameEnded;

        public static bool IsPaused { get; private set; }

        public static bool HasQuit { get; private set; }

        public static void Step()
        {
            if (IsPaused || HasQuit)
            {
                return;
            }
            Scenes.LoadPending();
            Time.frameCount++;
            Coroutines.InFrame = true;
            try
            {
                FrameStarted?.Invoke();
                Engine.RunStarts();
                Engine.RunMessage("Update");
                Coroutines.ResumeAfterUpdate();
                Engine.RunMessage("LateUpdate");
                Coroutines.AtEndOfFrame = true;
                Coroutines.ResumeAtEndOfFrame();
                Engine.ProcessDestroyQueue();
            }
            finally
            {
                Coroutines.AtEndOfFrame = false;
                Coroutines.InFrame = false;
            }
            FrameEnded?.Invoke();
        }

        // Runs as many frames as fit in the simulated seconds.
        public static void Run(float seconds)
        {
            var frames = (int)Math.Ceiling(seconds / FrameSeconds - 1e-4);
            for (var i = 0; i < frames && !HasQuit; i++)
            {
                Step();
            }
        }

        // The app goes to the background: every script gets OnApplicationPause(true).
        public static void Pause()
        {
            if (IsPaused || HasQuit)
            {
                return;
            }
            IsPaused = true;
            Engine.SendToAll("OnApplicationPause", true);
            PlayerPrefs.Save();
        }

        public static void Resume()
        {
            if (!IsPaused || HasQuit)
            {
                return;
            }
            IsPaused = false;
            Engine.SendToAll("OnApplicationPause", false);
        }

        // The app ends: OnApplicationQuit to every script, then every object is destroyed.
        public static void Quit()
        {
            if (HasQuit)
            {
                return;
            }
            Engine.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
            HasQuit = true;
            Engine.DestroyEverything();
            Coroutines.Clear();
        }

        // A coroutine that belongs to no script (it runs until it ends or is stopped).
        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            return routine == null ? null : Coroutines.Start(null, routine);
        }

        public static void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(routine);
        }

        // Back to a fresh player: no objects, no coroutines, no scene, time 0, nothing logged. The scene table and
        // the FrameStarted/FrameEnded handlers stay.
        public static void Reset()
        {
            HasQuit = false;
            IsPaused = false;
            Engine.DestroyEverything();
            Coroutines.Clear();
            Scenes.Reset();
            Time.frameCount = 0;
            PlayerPrefs.Forget();
            Device.Reset();
            Log.Clear();
        }
    }
}
