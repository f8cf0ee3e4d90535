// Stand-in for Unity's rendering, sound, animation, immediate GUI, web and saved-preference parts
// (UnityEngine). There is no renderer and no sound card: each part keeps the state that the
// scripts set and read, GUI records each frame's calls for the host to print, WWW really fetches
// file:// and http:// addresses, and PlayerPrefs really keeps its values in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's media classes by holding plain state: Material and Mesh copy
    /// themselves through ICloneOnInstantiate when a component holding them is instantiated,
    /// Animation times advance only when Tick is called, and GUI keeps two lists that BeginFrame
    /// swaps.
    /// </summary>
    public class Texture : Object
    {
        public int width = 512, height = 512;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int w, int h) { width = w; height = h; }
    }

    public class Material : Object, ICloneOnInstantiate
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Material m) { name = m.name; foreach (var t in m.textures) textures[t.Key] = t.Value; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetTexture(string prop, Texture t) => textures[prop] = t;
        public Texture GetTexture(string prop) => textures.TryGetValue(prop, out Texture t) ? t : null;
        object ICloneOnInstantiate.CloneForInstance() => new Material(this);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material() };
        /// <summary>
        /// material and materials return the shared materials themselves, while Unity gives each
        /// renderer its own copy on first access, so a change made through material here also
        /// reaches other renderers sharing that material.
        /// </summary>
        public Material material { get => sharedMaterials[0]; set => sharedMaterials[0] = value; }
        public Material sharedMaterial { get => sharedMaterials[0]; set => sharedMaterials[0] = value; }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
    }

    // As in Unity, the arrays are copied in and out.
    public class Mesh : Object, ICloneOnInstantiate
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0], uvs2 = new Vector2[0];
        int[] tris = new int[0];
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = (Vector3[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }
        public Vector2[] uv2 { get => (Vector2[])uvs2.Clone(); set => uvs2 = (Vector2[])value.Clone(); }
        public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])value.Clone(); }
        public void RecalculateNormals()
        {
            norms = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 n = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]);
                for (int k = 0; k < 3; k++) norms[tris[i + k]] += n;
            }
            for (int i = 0; i < norms.Length; i++) norms[i] = norms[i].normalized;
        }
        object ICloneOnInstantiate.CloneForInstance() => new Mesh { name = name, vertices = verts, normals = norms, uv = uvs, uv2 = uvs2, triangles = tris };
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// mesh returns the shared mesh itself, while Unity copies it on first access so edits stay
        /// with this filter.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1, minDistance = 1, maxDistance = 500;
        public AudioClip clip;
        public bool loop, isPlaying;
        public int plays;
        /// <summary>
        /// isPlaying stays true until Stop, even after a clip that does not loop would have ended,
        /// whereas Unity clears it when playback ends; plays has no Unity counterpart.
        /// </summary>
        public void Play() { isPlaying = true; plays++; }
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1, time, length = 1;
        public bool enabled;
        public AnimationClip clip;
    }

    public enum QueueMode { PlayNow }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public void AddClip(AnimationClip c, string n)
        {
            states.Add(new AnimationState { name = n, clip = c, length = c.length });
            clip ??= c;
        }
        public AnimationState this[string n] => states.FirstOrDefault(s => s.name == n);
        public bool isPlaying => states.Any(s => s.enabled);
        public bool IsPlaying(string n) => this[n]?.enabled == true;
        public bool Play() => Play(states.FirstOrDefault(s => s.clip == clip)?.name);
        public bool Play(string n)
        {
            AnimationState s = this[n];
            if (s == null) return false;
            foreach (var o in states) o.enabled = false;
            if (s.speed > 0 && s.time >= s.length) s.time = 0;
            s.enabled = true;
            return true;
        }
        public void PlayQueued(string n, QueueMode mode) => Play(n);

        internal void Tick(float dt)
        {
            foreach (var s in states.Where(s => s.enabled))
            {
                s.time += s.speed * dt;
                if (s.time > s.length || s.time < 0) { s.time = Mathf.Clamp(s.time, 0, s.length); s.enabled = false; }
            }
        }
    }

    public enum ScaleMode { StretchToFill }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { name = other.name; }
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
        /// <summary>
        /// A name not in the skin makes and keeps a new empty style here, where Unity logs an
        /// error.
        /// </summary>
        public GUIStyle GetStyle(string n) => styles.TryGetValue(n, out GUIStyle s) ? s : styles[n] = new GUIStyle { name = n };
    }

    // Immediate-mode GUI: each frame's calls are kept in `drawn` for the host to print; a Button
    // answers true in the frame after the host clicks its label, and a TextField takes what the
    // host typed into it (by its order in the frame).
    public static class GUI
    {
        public class Drawn { public string kind, text; public Rect rect; public float alpha; }
        public static GUISkin skin;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        public static List<Drawn> drawn = new List<Drawn>(), lastFrame = new List<Drawn>();
        static readonly HashSet<string> clicks = new HashSet<string>();
        static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
        static int fields;

        public static void Click(string label) => clicks.Add(label);
        public static void Type(int field, string text) => typed[field] = text;
        internal static void Clear() { drawn.Clear(); lastFrame.Clear(); clicks.Clear(); typed.Clear(); }
        internal static void BeginFrame()
        {
            lastFrame = drawn;
            drawn = new List<Drawn>();
            fields = 0;
            color = Color.white;
        }

        static void Add(string kind, Rect r, string text) => drawn.Add(new Drawn { kind = kind, rect = r, text = text, alpha = color.a });
        public static void Label(Rect r, string text) => Add("label", r, text);
        /// <summary>
        /// The style name is ignored, where Unity draws with that style.
        /// </summary>
        public static void Label(Rect r, string text, string style) => Add("label", r, text);
        public static void Label(Rect r, Texture t) => Add("texture", r, t?.name);
        public static void DrawTexture(Rect r, Texture t) => Add("texture", r, t?.name);
        public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool alphaBlend) => Add("texture", r, t?.name);
        public static string TextField(Rect r, string text, int max)
        {
            if (typed.Remove(fields++, out string t)) text = t.Length > max ? t.Substring(0, max) : t;
            Add("field", r, text);
            return text;
        }
        public static bool Button(Rect r, string text)
        {
            Add("button", r, text);
            return clicks.Remove(text);
        }
    }

    public class AssetBundle : Object
    {
        public byte[] data;
        /// <summary>
        /// The flag is ignored and only the data is dropped, where Unity with true also unloads the
        /// objects loaded from the bundle.
        /// </summary>
        public void Unload(bool all) => data = null;
    }

    // Fetches file:// addresses at once and http:// ones in the background; isDone tells.
    public class WWW
    {
        public readonly string url;
        byte[] data;
        public string error;
        System.Threading.Tasks.Task task;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://")) Fetch();
            else task = System.Threading.Tasks.Task.Run(Fetch);
        }

        void Fetch()
        {
            try
            {
                if (url.StartsWith("file://")) data = File.ReadAllBytes(new Uri(url).LocalPath);
                else
                {
                    using var http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                    using var resp = http.GetAsync(url).Result;
                    if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    else data = resp.Content.ReadAsByteArrayAsync().Result;
                }
            }
            catch (Exception e) { error = (e.InnerException ?? e).Message; }
        }

        /// <summary>
        /// The version is ignored and nothing is cached: each call fetches again.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public bool isDone => task == null || task.IsCompleted;
        public byte[] bytes => data;
        public string text => data == null ? "" : System.Text.Encoding.UTF8.GetString(data);
        public AssetBundle assetBundle => data == null ? null : new AssetBundle { data = data, name = Path.GetFileNameWithoutExtension(url) };
    }

    // Kept as name/value lines in PlayerPrefs.txt in `folder` (the host sets it from a setting).
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string dir = Environment.GetEnvironmentVariable("GOLF_PROFILE_DIR") ?? Path.Combine(Path.GetTempPath(), "minigolf-profile");
        public static string folder { get => dir; set { dir = value; values = null; } }
        static string File_ => Path.Combine(dir, "PlayerPrefs.txt");

        static Dictionary<string, string> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (File.Exists(File_))
                foreach (string line in File.ReadAllLines(File_))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
                }
            return values;
        }

        static void Set(string key, string v)
        {
            Values()[key] = v;
            Directory.CreateDirectory(dir);
            File.WriteAllLines(File_, values.Select(p => p.Key + "\t" + p.Value.Replace("\\", "\\\\").Replace("\n", "\\n")));
        }

        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static void SetInt(string key, int v) => Set(key, v.ToString());
        public static void SetFloat(string key, float v) => Set(key, v.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string v) => Set(key, v);
        public static int GetInt(string key, int def = 0) => Values().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : def;
        public static float GetFloat(string key, float def = 0) =>
            Values().TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : def;
        public static string GetString(string key, string def = "") => Values().TryGetValue(key, out string v) ? v : def;
        /// <summary>
        /// Empty here because each Set already writes the file, while Unity writes to disk on Save
        /// or on quit.
        /// </summary>
        public static void Save() { }
    }
}
