// Stand-in helper for the store, ads and Twitter plugins: native plugins answer the game later, not
// inside the call that asked them; these stand-ins post their answers to the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityStandIn
{
    internal static class NextFrame
    {
        private static readonly List<Action> Pending = new List<Action>();

        public static void Post(Action action)
        {
            lock (Pending)
            {
                Pending.Add(action);
            }
            PlayerLoop.FrameStarted -= RunPending;
            PlayerLoop.FrameStarted += RunPending;
        }

        private static void RunPending()
        {
            List<Action> batch;
            lock (Pending)
            {
                batch = new List<Action>(Pending);
                Pending.Clear();
            }
            if (batch.Count == 0) PlayerLoop.FrameStarted -= RunPending;
            foreach (var action in batch)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e);
                }
            }
        }
    }
}
