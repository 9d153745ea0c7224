// Stand-in for Unity's UnityEngine.Time: simulated time of the player loop, 1/30 s a frame.
namespace UnityEngine
{
    public static class Time
    {
        // Seconds since the player started, counted in frames.
        public static float time
        {
            get { return (float)(frameCount * (double)UnityStandIn.PlayerLoop.FrameSeconds); }
        }

        public static float deltaTime
        {
            get { return UnityStandIn.PlayerLoop.FrameSeconds; }
        }

        public static float unscaledDeltaTime
        {
            get { return UnityStandIn.PlayerLoop.FrameSeconds; }
        }

        public static float realtimeSinceStartup
        {
            get { return time; }
        }

        public static int frameCount { get; internal set; }
    }
}
