// Stand-in for the Unity engine: WWW, WWWForm and AssetBundle. A URL is first mapped through the
// setting GAME_URL_MAP ("prefix=target;prefix=target", target a file:// folder or a loopback http
// address); file:// and loopback http are read for real, anything else fails as an unreachable
// host does. Requests complete at once (the frame loop is single-threaded and deterministic).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        byte[] data;

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }
        public byte[] bytes { get { return data ?? new byte[0]; } }
        public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public Texture2D texture { get { var t = new Texture2D(); t.name = Path.GetFileNameWithoutExtension(url); return t; } }
        public AssetBundle assetBundle { get { return data == null ? null : AssetBundle.LoadFromMemory(data); } }

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            try { data = Fetch(MapUrl(url), postData); }
            catch (Exception e) { error = e is HttpRequestException h && h.StatusCode.HasValue ? (int)h.StatusCode + " " + h.StatusCode : e.Message; }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public void Dispose() { }

        // The URL after GAME_URL_MAP: the longest prefix that matches is replaced by its target.
        public static string MapUrl(string url)
        {
            var map = (Environment.GetEnvironmentVariable("GAME_URL_MAP") ?? "")
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .OrderByDescending(p => p[0].Length);
            foreach (var pair in map)
                if (url.StartsWith(pair[0])) return pair[1].TrimEnd('/') + "/" + url.Substring(pair[0].Length).TrimStart('/');
            return url;
        }

        static byte[] Fetch(string url, byte[] postData)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                if (File.Exists(url)) return File.ReadAllBytes(url);
                throw new Exception("Couldn't resolve host name");
            }
            if (uri.IsFile)
            {
                if (!File.Exists(uri.LocalPath)) throw new Exception("Couldn't open file " + uri.LocalPath);
                return File.ReadAllBytes(uri.LocalPath);
            }
            if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
            {
                var response = postData == null ? http.GetAsync(uri).Result : http.PostAsync(uri, new ByteArrayContent(postData)).Result;
                response.EnsureSuccessStatusCode();
                return response.Content.ReadAsByteArrayAsync().Result;
            }
            throw new Exception("Couldn't resolve host name");
        }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string name, string value) { fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value)); }
    }

    // An asset bundle in the stand-in's own plain format: a text file, one asset a line, "Type name"
    // (Type one of GameObject, Sprite, Texture2D, AudioClip, TextAsset). Art is a blank placeholder;
    // a GameObject is the prefab the host registered under "Bundles/<name>", else an empty object.
    public class AssetBundle : Object
    {
        readonly Dictionary<string, string> assets = new Dictionary<string, string>();

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var bundle = new AssetBundle();
            foreach (var line in Encoding.UTF8.GetString(binary).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                var parts = line.Split(new[] { ' ' }, 2);
                if (parts.Length == 2) bundle.assets[parts[1]] = parts[0];
            }
            return bundle;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type)
        {
            string kind;
            if (!assets.TryGetValue(name, out kind)) return null;
            Object asset;
            if (kind == "GameObject")
            {
                asset = Resources.Load<GameObject>("Bundles/" + name);
                if (asset == null) { var go = new GameObject(name); go.SetActive(false); asset = go; }
            }
            else if (kind == "TextAsset") asset = new TextAsset("") { name = name };
            else
            {
                var t = typeof(Object).Assembly.GetType("UnityEngine." + kind);
                if (t == null) return null;
                asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }
        public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }
    }
}
