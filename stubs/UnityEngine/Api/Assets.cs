// Stand-in for UnityEngine's asset types (Sprite, Texture, Texture2D, Material, AudioClip, Mesh, AssetBundle, AnimationCurve...): blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public byte[] data;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Keeps the bytes; reads the size from a PNG header when there is one.</summary>
        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            // Only a PNG's size is read, from the big-endian width and height at bytes 16 to 23;
            // JPG or other data leaves width and height as they were, while Unity also decodes JPG
            // and takes its size.
            if (bytes != null && bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == (byte)'P')
            {
                width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            }
            // Any non-empty array reports success, even bytes that hold no image; Unity returns
            // false when the data cannot be decoded.
            return bytes != null && bytes.Length > 0;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// A shader is returned for any name, so callers never get null here, while Unity returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    /// <summary>Keeps the shader properties that the code sets.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Material source) { if (source != null) { name = source.name; foreach (var kv in source.floats) floats[kv.Key] = kv.Value; foreach (var kv in source.textures) textures[kv.Key] = kv.Value; } }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0f; }
        public void SetTexture(string property, Texture value) { textures[property] = value; }
        public Texture GetTexture(string property) { Texture t; return textures.TryGetValue(property, out t) ? t : null; }
    }

    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public class AudioClip : Object
    {
        public float length { get; set; }
        public AudioDataLoadState loadState { get; private set; }
        /// <summary>
        /// The clip is marked Loaded at once and failure is never reported; in Unity, loading can
        /// run in the background and pass through Loading or end in Failed.
        /// </summary>
        public bool LoadAudioData() { loadState = AudioDataLoadState.Loaded; return true; }
    }

    public class Mesh : Object { }

    public class Font : Object { }

    public struct Hash128
    {
        readonly string text;
        Hash128(string s) { text = s; }
        /// <summary>
        /// The text is kept as given, with no hex parsing, so ToString echoes the input back
        /// unchanged; Unity parses it into 128 bits and prints its own form.
        /// </summary>
        public static Hash128 Parse(string hashString) { return new Hash128(hashString); }
        public override string ToString() { return text ?? "00000000000000000000000000000000"; }
    }

    /// <summary>A downloaded bundle: the stand-in reads no bundle format, so it holds one blank asset named after its
    /// file, made of the type asked for (or only the names a test put in).</summary>
    public class AssetBundle : Object
    {
        public readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public AssetBundle() { }
        public AssetBundle(string assetName) { assets[assetName] = null; }
        public string[] GetAllAssetNames() { return new List<string>(assets.Keys).ToArray(); }
        public T LoadAsset<T>(string name) where T : Object
        {
            Object o;
            if (!assets.TryGetValue(name, out o)) return null;
            if (o == null) { assets[name] = o = (Object)Activator.CreateInstance(typeof(T)); o.name = name; }
            return o as T;
        }
        public Object LoadAsset(string name) { Object o; assets.TryGetValue(name, out o); return o; }
        /// <summary>
        /// Nothing is released, unlike Unity, which frees the bundle and, when asked, the assets
        /// loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Piecewise-linear curve over its keys (Unity's tangents are not kept); an empty curve gives 0.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
