// Stand-in for Unity's asset loading: Resources, AssetBundle and their requests. There are no asset files: every
// load gives a blank placeholder of the asked type named after the file (the same object for the same path and
// type); a prefab is a prefab asset GameObject, outside the scene; a sprite sheet also holds a blank sprite under
// each name the game looks one up by. Async loads are done on the next player frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class Placeholders
    {
        static readonly Dictionary<(Type, string), Object> Loaded = new Dictionary<(Type, string), Object>();

        // The type a file holds when the caller does not say.
        public static Type TypeOf(string path)
        {
            switch (Path.GetExtension(path ?? string.Empty).ToLowerInvariant())
            {
                case ".prefab": return typeof(GameObject);
                case ".png":
                case ".jpg": return typeof(Texture2D);
                case ".mp3":
                case ".wav":
                case ".ogg": return typeof(AudioClip);
                case ".controller": return typeof(RuntimeAnimatorController);
                default: return typeof(GameObject);
            }
        }

        public static Object Get(string path, Type type)
        {
            type = type == null || type == typeof(Object) ? TypeOf(path) : type;
            var key = (type, (path ?? string.Empty).ToLowerInvariant());
            lock (Loaded)
            {
                if (Loaded.TryGetValue(key, out var asset) && asset != null)
                {
                    return asset;
                }
                asset = Make(type, Path.GetFileNameWithoutExtension(path ?? string.Empty));
                if (asset != null)
                {
                    Loaded[key] = asset;
                    PrefabContents.Apply(path, asset as GameObject);
                }
                return asset;
            }
        }

        static Object Make(Type type, string name)
        {
            if (type == typeof(GameObject))
            {
                return new GameObject(name, true);
            }
            if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
    }

    // What the game's prefab files held, as far as the scripts rely on it (a tag, a collider that casts hit, the
    // renderers a script indexes): registered from outside per path (no extension, any case; a loaded path ends with
    // it) as the steps that build it on the blank prefab when it is first loaded. Its instances copy it.
    public static class PrefabContents
    {
        static readonly Dictionary<string, Action<GameObject>> Table = new Dictionary<string, Action<GameObject>>();

        public static void Define(string path, Action<GameObject> build)
        {
            Table[Key(path)] = build;
        }

        internal static void Apply(string path, GameObject prefab)
        {
            if (prefab == null)
            {
                return;
            }
            var key = Key(path);
            foreach (var entry in Table)
            {
                if (key == entry.Key || key.EndsWith("/" + entry.Key, StringComparison.Ordinal))
                {
                    entry.Value(prefab);
                    // A description that puts scripts on the prefab names all of them: asking it for another finds none.
                    prefab.m_ScriptsKnown = prefab.GetComponents<MonoBehaviour>().Any(c => !Materialiser.IsEngineType(c.GetType()));
                }
            }
        }

        static string Key(string path)
        {
            var p = (path ?? string.Empty).Replace('\\', '/').ToLowerInvariant();
            var ext = Path.GetExtension(p);
            return ext.Length > 0 ? p.Substring(0, p.Length - ext.Length) : p;
        }
    }

    // The names the game looks a sprite up by in a sheet or atlas, registered from outside: a sprite sheet (loaded
    // with Resources.LoadAll or with its sub-assets) holds itself and a blank sprite under each name.
    public static class SpriteSheets
    {
        static string[] _names = new string[0];

        public static void Define(IEnumerable<string> names) => _names = names.Distinct().ToArray();

        internal static Object[] Load(string path, Type type)
        {
            var sheet = Placeholders.Get(path, type);
            if (sheet == null)
            {
                return new Object[0];
            }
            var all = new List<Object> { sheet };
            if (sheet is Sprite)
            {
                all.AddRange(_names.Select(name => Placeholders.Get(path + "/" + name, typeof(Sprite))));
            }
            return all.ToArray();
        }
    }

    // Marks operations done at the start of the next player frame.
    internal static class NextFrameCompletion
    {
        static readonly List<Action> Pending = new List<Action>();
        static bool _hooked;

        public static void Add(Action complete)
        {
            lock (Pending)
            {
                Pending.Add(complete);
                if (!_hooked)
                {
                    _hooked = true;
                    PlayerLoop.FrameStarted += Run;
                }
            }
        }

        static void Run()
        {
            Action[] due;
            lock (Pending)
            {
                due = Pending.ToArray();
                Pending.Clear();
            }
            foreach (var complete in due)
            {
                complete();
            }
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => UnityStandIn.Placeholders.Get(path, null);

        public static Object Load(string path, Type systemTypeInstance) => UnityStandIn.Placeholders.Get(path, systemTypeInstance);

        public static T Load<T>(string path) where T : Object => UnityStandIn.Placeholders.Get(path, typeof(T)) as T;

        // A folder or sheet of assets: here the placeholder of that name and, for a sprite sheet, its named sprites.
        public static T[] LoadAll<T>(string path) where T : Object =>
            UnityStandIn.SpriteSheets.Load(path, typeof(T)).OfType<T>().ToArray();
    }

    public class AssetBundle : Object
    {
        // The bundle file is not there: the bundle gives placeholders for whatever it is asked.
        public static AssetBundle LoadFromFile(string path) => new AssetBundle { name = Path.GetFileName(path) };

        public Object LoadAsset(string name) => LoadAsset(name, null);

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public Object LoadAsset(string name, Type type) => UnityStandIn.Placeholders.Get(name, type);

        public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, null);

        public AssetBundleRequest LoadAssetAsync<T>(string name) => LoadAssetAsync(name, typeof(T));

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var asset = LoadAsset(name, type);
            return new AssetBundleRequest(asset, asset != null ? new[] { asset } : new Object[0]);
        }

        // The asset and what it holds (e.g. the sprites cut from a sheet).
        public AssetBundleRequest LoadAssetWithSubAssetsAsync<T>(string name)
        {
            var all = UnityStandIn.SpriteSheets.Load(name, typeof(T));
            return new AssetBundleRequest(all.FirstOrDefault(), all);
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset, Object[] allAssets)
        {
            this.asset = asset;
            this.allAssets = allAssets;
            UnityStandIn.NextFrameCompletion.Add(Complete);
        }

        public Object asset { get; }
        public Object[] allAssets { get; }
    }
}
