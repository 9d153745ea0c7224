// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, SpriteMask and SortingLayer: they keep what they are
// told (sprite, colour, sorting layer and order); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        string _sortingLayerName = "Default";

        public bool enabled { get; set; } = true;

        public string sortingLayerName
        {
            get => _sortingLayerName;
            set => _sortingLayerName = string.IsNullOrEmpty(value) ? "Default" : value;
        }

        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
        public bool isCustomRangeActive { get; set; }
        public int frontSortingLayerID { get; set; }
        public int frontSortingOrder { get; set; }
        public int backSortingLayerID { get; set; }
        public int backSortingOrder { get; set; }
    }

    // The project's sorting layers are named in its settings; here each name gets an id the first time it is seen.
    public struct SortingLayer
    {
        static readonly List<string> Names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            lock (Names)
            {
                int id = Names.IndexOf(name);
                if (id < 0)
                {
                    Names.Add(name);
                    id = Names.Count - 1;
                }
                return id;
            }
        }
    }
}
