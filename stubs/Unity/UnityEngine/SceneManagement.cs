// Stand-in for Unity's UnityEngine.SceneManagement (Scene, SceneManager). There are no scene files: loading a scene
// destroys the previous scene's objects (except DontDestroyOnLoad ones) and creates the root scripts registered for
// it through UnityStandIn.Scenes.Define, each on its own root GameObject named after the script. The load happens at
// the start of the next frame, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public struct Scene : IEquatable<Scene>
    {
        internal readonly int m_Handle;
        private readonly string _path;

        internal Scene(int handle, string path)
        {
            m_Handle = handle;
            _path = path ?? string.Empty;
        }

        public string name
        {
            get { return UnityStandIn.Scenes.ShortName(_path); }
        }

        public string path
        {
            get { return _path.Length == 0 ? string.Empty : "Assets/" + _path + ".unity"; }
        }

        public bool Equals(Scene other)
        {
            return m_Handle == other.m_Handle;
        }

        public override bool Equals(object obj)
        {
            return obj is Scene s && Equals(s);
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.m_Handle == b.m_Handle;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.m_Handle != b.m_Handle;
        }
    }

    public static class SceneManager
    {
        internal static Scene m_Active;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene()
        {
            return m_Active;
        }

        // Loads on the next frame of the player loop.
        public static void LoadScene(string sceneName)
        {
            UnityStandIn.Scenes.Request(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            UnityStandIn.Scenes.Request(sceneName, operation);
            return operation;
        }

        internal static void RaiseActiveSceneChanged(Scene previous, Scene next)
        {
            activeSceneChanged?.Invoke(previous, next);
        }
    }
}

namespace UnityStandIn
{
    // The table of scenes: per scene, the root scripts its file held that nothing in code creates or finds.
    public static class Scenes
    {
        private static readonly Dictionary<string, Type[]> Table = new Dictionary<string, Type[]>(StringComparer.Ordinal);
        private static readonly Dictionary<Type, string> Tags = new Dictionary<Type, string>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> Pending = new List<KeyValuePair<string, AsyncOperation>>();
        private static int _lastHandle;

        // The scene name without folders or extension: "Scenes/RoomScene" and "RoomScene.unity" are "RoomScene".
        internal static string ShortName(string scene)
        {
            var name = (scene ?? string.Empty).Replace('\\', '/');
            var slash = name.LastIndexOf('/');
            if (slash >= 0)
            {
                name = name.Substring(slash + 1);
            }
            return name.EndsWith(".unity", StringComparison.Ordinal) ? name.Substring(0, name.Length - 6) : name;
        }

        private static string FolderPath(string scene)
        {
            var p = (scene ?? string.Empty).Replace('\\', '/');
            if (p.StartsWith("Assets/", StringComparison.Ordinal))
            {
                p = p.Substring(7);
            }
            return p.EndsWith(".unity", StringComparison.Ordinal) ? p.Substring(0, p.Length - 6) : p;
        }

        public static void Define(string sceneName, params Type[] rootScripts)
        {
            Table[ShortName(sceneName)] = (rootScripts ?? new Type[0]).ToArray();
        }

        // The tag the scene files give the root object holding this script (GameObject.FindGameObjectWithTag finds it).
        public static void Tag(Type rootScript, string tag)
        {
            Tags[rootScript] = tag;
        }

        // A scene object whose description names all its scripts: asking it for another script finds none.
        public static void ScriptsKnown(GameObject go)
        {
            go.m_ScriptsKnown = true;
        }

        internal static void Request(string sceneName, AsyncOperation operation)
        {
            Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
        }

        // Run by the player loop at the start of a frame.
        internal static void LoadPending()
        {
            while (Pending.Count > 0)
            {
                var request = Pending[0];
                Pending.RemoveAt(0);
                Load(request.Key);
                request.Value?.Complete();
            }
        }

        private static void Load(string sceneName)
        {
            var previous = SceneManager.m_Active;
            Engine.DestroySceneObjects();
            var scene = new Scene(++_lastHandle, FolderPath(sceneName));
            SceneManager.m_Active = scene;

            // All root objects exist before any script wakes, as when Unity opens a scene file.
            Type[] scripts;
            if (!Table.TryGetValue(ShortName(sceneName), out scripts))
            {
                scripts = new Type[0];
            }
            var created = new List<Component>();
            foreach (var type in scripts)
            {
                var go = new GameObject(type.Name);
                string tag;
                if (Tags.TryGetValue(type, out tag))
                {
                    go.tag = tag;
                }
                var c = Engine.AddComponent(go, type, false);
                if (c != null)
                {
                    created.Add(c);
                }
            }
            foreach (var c in created)
            {
                foreach (var part in c.gameObject.m_Components.ToArray())
                {
                    Materialiser.Fill(part);
                }
            }
            foreach (var c in created)
            {
                foreach (var part in c.gameObject.m_Components.ToArray())
                {
                    Engine.Wake(part);
                }
            }
            SceneManager.RaiseActiveSceneChanged(previous, scene);
        }

        internal static void Reset()
        {
            Pending.Clear();
            SceneManager.m_Active = default(Scene);
        }
    }
}
