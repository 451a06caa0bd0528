// Stand-in for the Unity engine: Resources. Text assets are read from the Resources folder beside
// the program (src/Resources); prefabs and assets are those the host registered under their path;
// art (sprites, textures, audio clips, ...) is a blank placeholder carrying the name asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static string Root = Path.Combine(Application.dataPath, "Resources");

        static Resources() { FrameLoop.Resetting += () => { registered.Clear(); loaded.Clear(); }; }

        // The host: Resources.Load(path) gives this asset (a prefab is made one with Prefab first; a
        // ScriptableObject is enabled, as on loading).
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Prefab(go);
            if (asset is ScriptableObject) Lifecycle.Call(asset, "OnEnable");
            registered[path] = asset;
        }

        // The host: the object built in code becomes a prefab asset, as a .prefab file would hold it:
        // it leaves the scene (not found, updated or awakened; build it inactive so that nothing
        // awakes), and its root is active, so that its copies are.
        public static GameObject Prefab(GameObject root)
        {
            foreach (var g in root.Hierarchy()) FrameLoop.Unregister(g);
            root.SetActiveSilently(true);
            return root;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset))
                return type.IsInstanceOfType(asset) ? asset : (asset as GameObject)?.GetComponent(type);
            if (loaded.TryGetValue(type.Name + ":" + path, out asset)) return asset;
            asset = LoadFile(path, type) ?? Placeholder(path, type);
            if (asset != null) loaded[type.Name + ":" + path] = asset;
            return asset;
        }

        static Object LoadFile(string path, Type type)
        {
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            var dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)).OrderBy(f => f).FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
        }

        static Object Placeholder(string path, Type type)
        {
            if (!typeof(Texture).IsAssignableFrom(type) && type != typeof(Sprite) && type != typeof(AudioClip)
                && type != typeof(Material) && type != typeof(Font) && type != typeof(Shader)) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type type)
        {
            var prefix = path.TrimEnd('/') + "/";
            var found = registered.Where(r => r.Key == path || r.Key.StartsWith(prefix)).Select(r => Load(r.Key, type)).ToList();
            var dir = Path.Combine(Root, path);
            if (Directory.Exists(dir) && type.IsAssignableFrom(typeof(TextAsset)))
                found.AddRange(Directory.GetFiles(dir).Select(f => Load(prefix + Path.GetFileNameWithoutExtension(f), type)));
            return found.Where(a => a != null).Distinct().ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }
}
