// Stand-in for the Unity engine's assets and built-in components (textures, sprites, clips,
// AudioSource, ParticleSystem, BoxCollider, UI.Image, UI.Text, AspectRatioFitter), Input,
// PlayerPrefs and Resources. There is no renderer or sound device: textures and sprites are blank
// placeholders with a name and a size, and sounds only keep their play state over time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        /// <summary>
        /// Only the size is kept here, while Unity's constructor also allocates the texture's pixel
        /// data.
        /// </summary>
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; }
        /// <summary>
        /// Unity's Sprite has no public constructor, because sprites come from Sprite.Create or
        /// from assets, while here a name and a size make a blank one.
        /// </summary>
        public Sprite(string name, float width, float height) { this.name = name; rect = new Rect(0, 0, width, height); }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class BoxCollider : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        float startedAt = float.NegativeInfinity, pausedAt = float.NaN;

        /// <summary>
        /// There is no loop here: a clip counts as playing only until clip.length seconds after
        /// Play, while Unity's AudioSource can loop a clip.
        /// </summary>
        public bool isPlaying => enabled && clip is not null && float.IsNaN(pausedAt) && Time.time - startedAt < clip.length;
        public void Play() { startedAt = Time.time; pausedAt = float.NaN; }
        public void Pause() { if (isPlaying) pausedAt = Time.time; }
        public void Stop() { startedAt = float.NegativeInfinity; pausedAt = float.NaN; }
    }

    public struct ParticleCollisionEvent
    {
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f, startSpeed = 5f, startLifetime = 5f;
        float aliveUntil = float.NegativeInfinity;
        readonly List<(GameObject other, ParticleCollisionEvent e)> collisions = new List<(GameObject, ParticleCollisionEvent)>();

        public void Play() => aliveUntil = Time.time + startLifetime;
        public void Clear() => aliveUntil = float.NegativeInfinity;
        /// <summary>
        /// The withChildren argument is ignored here, and the system counts as alive for
        /// startLifetime seconds after Play; Unity instead checks for live particles, including
        /// those of child systems when withChildren is true.
        /// </summary>
        public bool IsAlive(bool withChildren = true) => Time.time < aliveUntil;

        /// <summary>Host side: this frame's particles hit the object, once per particle.</summary>
        public void Collide(GameObject other, int particles = 1)
        {
            collisions.Clear();
            for (int i = 0; i < particles; i++)
                collisions.Add((other, new ParticleCollisionEvent()));
        }

        public int GetSafeCollisionEventSize() => collisions.Count;

        public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents)
        {
            int n = 0;
            foreach (var (other, e) in collisions)
                if (ReferenceEquals(other, go) && n < collisionEvents.Length) collisionEvents[n++] = e;
            return n;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> current = new List<Touch>();
        static bool mouse, mouseDown;

        public static Touch[] touches => current.ToArray();
        public static int touchCount => current.Count;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>Host side: a touch stays until it is set to Ended and is gone after the frame that reports its end.</summary>
        public static void SetTouch(int fingerId, TouchPhase phase, float x, float y)
        {
            current.RemoveAll(t => t.fingerId == fingerId);
            current.Add(new Touch { fingerId = fingerId, phase = phase, position = new Vector2(x, y) });
        }

        /// <summary>Host side: the left mouse button and the pointer's position.</summary>
        public static void SetMouse(bool down, float x, float y)
        {
            mouseDown = down && !mouse;
            mouse = down;
            mousePosition = new Vector3(x, y, 0);
        }

        /// <summary>There is no keyboard here: no key is pressed.</summary>
        public static bool GetKeyDown(KeyCode key) => false;
        /// <summary>
        /// Only the left button (0) can be down here, while Unity also reports the right (1) and
        /// middle (2) buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        internal static void EndFrame()
        {
            current.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < current.Count; i++)
                if (current[i].phase == TouchPhase.Began) current[i] = new Touch { fingerId = current[i].fingerId, position = current[i].position, phase = TouchPhase.Stationary };
            mouseDown = false;
        }

        internal static void Reset() { current.Clear(); mouse = mouseDown = false; mousePosition = default; }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string file = "PlayerPrefs.json";

        /// <summary>Host side: the file that Save writes and the next run reads (the working directory's PlayerPrefs.json unless named).</summary>
        public static void Open(string path)
        {
            file = path ?? "PlayerPrefs.json";
            store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
        }

        static Store S { get { if (store == null) Open(file); return store; } }

        public static int GetInt(string key, int defaultValue = 0) => S.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => S.Floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.Strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { DeleteKey(key); S.Ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); S.Floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); S.Strings[key] = value; }
        public static bool HasKey(string key) => S.Ints.ContainsKey(key) || S.Floats.ContainsKey(key) || S.Strings.ContainsKey(key);
        public static void DeleteKey(string key) { S.Ints.Remove(key); S.Floats.Remove(key); S.Strings.Remove(key); }
        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(S, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
        };

        /// <summary>Reads Resources/&lt;path&gt;.json beside the program; its "type" names the asset's class. The same object comes back for the same path.</summary>
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            string text = File.ReadAllText(file);
            using var doc = JsonDocument.Parse(text);
            string typeName = doc.RootElement.GetProperty("type").GetString();
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
            asset = (Object)JsonSerializer.Deserialize(text, type, options);
            asset.name ??= Path.GetFileName(path);
            return loaded[path] = asset;
        }

        internal static void Clear() => loaded.Clear();
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class AspectRatioFitter : Behaviour
    {
        public float aspectRatio = 1f;
    }
}
