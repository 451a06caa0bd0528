// Stand-in for the Unity engine: UnityEngine.SceneManagement. A scene is a builder that the host
// registers under the scene's name; loading it destroys the objects of the current scene (all but
// DontDestroyOnLoad ones) at the end of the frame and builds the scene again.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static Scene active;
        static string pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // The host: the scene of that name is built by this code.
        public static void Register(string name, Action build)
        {
            scenes.RemoveAll(s => s.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
        public static void LoadScene(string name, LoadSceneMode mode) { pending = name; }

        // Builds a scene now (the host's first scene, and a load asked for during a frame).
        public static void Load(string name)
        {
            var index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            FrameLoop.DestroyScene(false);
            active = new Scene { name = name, buildIndex = index };
            scenes[index].Value();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            Load(name);
        }
    }
}
