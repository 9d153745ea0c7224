// Stand-in for Unity's UnityEngine.Screen: a portrait phone screen of the game's reference size, 750 x 1334.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 750; }
        }

        public static int height
        {
            get { return 1334; }
        }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }
    }
}
