// Stand-in for Unity's assets and their loaders (Texture, Texture2D, AudioClip, AudioSource, Animation,
// Material, Mesh, Light, Collider, Rigidbody, AssetBundle, Resources, WWW): only the members the game
// calls. Assets are blank placeholders named after what the game asks for; Resources and each asset
// bundle are lists of those names (see Host.ReadAssetList). Sound is not played, only timed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        int textureWidth, textureHeight;

        public virtual int width { get { return textureWidth; } set { textureWidth = value; } }
        public virtual int height { get { return textureHeight; } set { textureHeight = value; } }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        Color[] Pixels()
        {
            if (pixels == null || pixels.Length != width * height)
                pixels = new Color[width * height];
            return pixels;
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels().Clone();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                System.Array.Copy(Pixels(), (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        public void SetPixel(int x, int y, Color color)
        {
            Pixels()[y * width + x] = color;
        }

        public void SetPixels(Color[] colors)
        {
            System.Array.Copy(colors, Pixels(), Pixels().Length);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
                System.Array.Copy(colors, row * blockWidth, Pixels(), (y + row) * width + x, blockWidth);
        }

        public void Apply()
        {
        }
    }

    public sealed class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector3[] normals { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; }
    }

    /// <summary>A trigger sphere of the given radius round its object's position; the host tests overlaps each frame.</summary>
    public class Collider : Component
    {
        internal float radius;
    }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public sealed class AudioClip : Object
    {
        internal float seconds = 1;

        public float length { get { return seconds; } }
    }

    public sealed class AudioSource : Behaviour
    {
        static readonly List<AudioSource> playing = new List<AudioSource>();
        bool isOn;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float time { get; set; }
        public float volume { get; set; }
        public bool isPlaying { get { return isOn; } }

        public void Play()
        {
            time = 0;
            isOn = clip;
            if (isOn && !playing.Contains(this))
                playing.Add(this);
        }

        public void Pause()
        {
            isOn = false;
        }

        public void Stop()
        {
            isOn = false;
            time = 0;
        }

        /// <summary>Moves every playing source on; one that reaches its clip's end stops, unless it loops.</summary>
        internal static void Advance(float seconds)
        {
            foreach (AudioSource source in playing.ToArray())
            {
                if (!source || !source.isOn || !source.clip)
                {
                    playing.Remove(source);
                    continue;
                }
                source.time += seconds;
                if (source.time < source.clip.length)
                    continue;
                if (source.loop)
                    source.time -= source.clip.length;
                else
                    source.Stop();
            }
        }
    }

    /// <summary>Any mode but Loop plays a clip once.</summary>
    public enum WrapMode
    {
        Loop = 2
    }

    public sealed class AnimationState : TrackedReference
    {
        internal float clipLength;
        internal Vector3 motion;
        internal bool playing, fresh;

        public WrapMode wrapMode { get; set; }
        public float length { get { return clipLength; } }
        public float speed { get; set; }
        public float time { get; set; }
    }

    /// <summary>Plays clips by time, wrap mode, length and speed. A clip that has a motion moves the animated
    /// bone from its bind pose by that much (in the object's space) over the clip, as root motion does; every
    /// other clip holds the bone at its bind pose.</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        internal readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        internal Transform bone;
        internal Vector3 bindPose;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return states.TryGetValue(name, out state) ? state : null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return states.Values.GetEnumerator();
        }

        public bool Play()
        {
            return false;
        }

        /// <summary>Stops the other clips; a clip that is playing already goes on without rewinding.</summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
                return false;
            foreach (AnimationState other in states.Values)
                if (other != state)
                    Rewind(other);
            if (!state.playing)
                state.playing = state.fresh = true;
            return true;
        }

        /// <summary>Nothing is blended: the clip takes over at once.</summary>
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState state in states.Values)
                Rewind(state);
        }

        static void Rewind(AnimationState state)
        {
            state.playing = false;
            state.time = 0;
        }

        /// <summary>Moves the playing clips on (not in the frame they started) and poses the bone.</summary>
        internal void Advance(float seconds)
        {
            Vector3 pose = bindPose;
            foreach (AnimationState state in states.Values)
            {
                if (!state.playing)
                    continue;
                if (!state.fresh)
                    state.time += seconds * state.speed;
                state.fresh = false;
                if (state.time >= state.clipLength)
                {
                    if (state.wrapMode == WrapMode.Loop)
                        state.time %= state.clipLength;
                    else
                        Rewind(state);
                }
                if (state.playing)
                    pose += state.motion * (state.time / state.clipLength);
            }
            if (bone)
                bone.localPosition = pose;
        }
    }

    public sealed class AssetBundle : Object
    {
        readonly Host.AssetList assets;

        internal AssetBundle(string file)
        {
            assets = new Host.AssetList(file);
        }

        public Object Load(string name)
        {
            return assets.Load(name);
        }

        public Object mainAsset { get { return assets.First() == null ? null : Load(assets.First()); } }

        public void Unload(bool unloadAllLoadedObjects)
        {
            assets.Unload(unloadAllLoadedObjects);
        }
    }

    public static class Resources
    {
        internal static Host.AssetList assets;

        public static Object Load(string path)
        {
            if (assets == null)
                assets = new Host.AssetList(Host.resourcesFile);
            return assets.Load(path);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    /// <summary>A request that reads a file:// URL from disk over a simulated two-second transfer;
    /// any other URL fails a frame later, as it does on a machine that is offline. An empty file
    /// holds no asset bundle.</summary>
    public sealed class WWW
    {
        const double transferSeconds = 2;
        readonly double started;
        readonly string path;
        readonly string failure;
        AssetBundle bundle;

        public WWW(string url)
        {
            started = Host.realTime;
            if (!url.StartsWith("file://"))
                failure = "Could not resolve host: " + new Uri(url).Host;
            else
            {
                path = Path.GetFullPath(url.Substring("file://".Length));
                if (!File.Exists(path))
                    failure = "Couldn't open file " + path;
            }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public bool isDone { get { return failure != null ? Host.realTime > started : progress >= 1; } }
        public float progress { get { return failure != null ? 0 : (float)Math.Min(1, (Host.realTime - started) / transferSeconds); } }
        public string error { get { return isDone ? failure : null; } }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && failure == null && isDone && new FileInfo(path).Length > 0)
                    bundle = new AssetBundle(path) { name = Path.GetFileNameWithoutExtension(path) };
                return bundle;
            }
        }
    }
}
