// Stand-in for the Unity engine: assets (ScriptableObject and blank art: sprites, textures, audio
// clips, materials, fonts) and the components that would draw or play them, keeping their state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillEmptyCollections(asset);
            Lifecycle.Call(asset, "Awake");
            Lifecycle.Call(asset, "OnEnable");
            return asset;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Material() { }
    }

    public class Font : Object { }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Stays playing until Stop in this stub, even for a clip that does not loop; in Unity
        /// isPlaying turns false when such a clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        // An orthographic camera: the screen's centre is the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var unitsPerPixel = 2f * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var pixelsPerUnit = Screen.height / (2f * orthographicSize);
            var c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) * pixelsPerUnit, Screen.height / 2f + (p.y - c.y) * pixelsPerUnit, p.z - c.z);
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        internal virtual bool Contains(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override bool Contains(Vector2 point)
        {
            var s = transform.lossyScale;
            var c = transform.TransformPoint(offset);
            // Tested as an axis-aligned box in this stub, ignoring rotation; Unity tests a rotated
            // box in its rotated shape.
            return Mathf.Abs(point.x - c.x) <= Mathf.Abs(size.x * s.x) / 2f && Mathf.Abs(point.y - c.y) <= Mathf.Abs(size.y * s.y) / 2f;
        }
    }

    public static class Physics2D
    {
        // Every active, enabled 2D collider that holds the point.
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.Contains(point)).ToArray();
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float duration { get; set; } = 1f;
        public bool loop { get; set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Only whether Play was called last in this stub; Unity's system also stops by itself
        /// after a non-looping run and stays alive while particles remain.
        /// </summary>
        public bool IsAlive(bool withChildren) { return isPlaying; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
    }

    // A curve through its keys; values between keys are interpolated linearly.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length { get { return keys.Length; } }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
        /// <summary>
        /// Tangents are ignored here; Unity interpolates between keys along a cubic Hermite curve
        /// using them.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (var i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1 }

    // A device's own calls: the activity indicator, which does nothing here.
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public AudioMixerSnapshot FindSnapshot(string name) { return new AudioMixerSnapshot { name = name }; }
    }
    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}
