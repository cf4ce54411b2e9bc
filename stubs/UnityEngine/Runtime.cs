// Stand-in for Unity's runtime services: PlayerPrefs, Application, Screen, Input, audio, camera, renderers, Resources, scenes, WWW, Analytics, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        /// <summary>The file from the PLAYERPREFS_FILE environment variable, PlayerPrefs.json in the working folder by default.</summary>
        static Dictionary<string, object> Values()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json";
            if (values != null && loadedFrom == path) return values;
            loadedFrom = path;
            values = new Dictionary<string, object>();
            if (File.Exists(path))
                foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                    values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
            return values;
        }
        /// <summary>
        /// Every set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Values()[key] = value; File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values)); }
        public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values().TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
    }

    public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Russian, Spanish, Unknown }

    public static class Application
    {
        public static string version = "1.0";
        /// <summary>The free edition's name; the host sets it from the game's data.</summary>
        public static string productName = "";
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool runInBackground;
        public static bool isQuitting;
        /// <summary>
        /// The address is printed, not opened as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
        /// <summary>
        /// Quitting only broadcasts OnApplicationQuit and sets isQuitting, and the program keeps
        /// running, unlike a Unity player, which exits.
        /// </summary>
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            isQuitting = true;
        }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public static class Screen { public static ScreenOrientation orientation = ScreenOrientation.Portrait; }
    public static class Input { public static DeviceOrientation deviceOrientation = DeviceOrientation.Portrait; }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets the flag, which stays true until Stop; in Unity, isPlaying turns false
        /// when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>Pinhole projection onto a 1280 x 720 screen; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = 360 / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2), z = Math.Abs(p.z) < 1e-5f ? 1e-5f : p.z;
            return new Vector3(640 + p.x / z * focal, 360 + p.y / z * focal, p.z);
        }
    }

    public class Sprite : Object { }
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }
    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
        Material instance;
        /// <summary>This renderer's own copy of the shared material, made on first use, as in Unity.</summary>
        public Material material
        {
            get { if (instance == null && sharedMaterial != null) instance = (Material)sharedMaterial.ShallowCopy(); return instance; }
            set { instance = value; }
        }
    }

    public static class Resources
    {
        /// <summary>Prefabs that the host registered by name.</summary>
        public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return prefabs.TryGetValue(path, out var go) ? go as T : null;
            if (typeof(T) == typeof(Sprite) && File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")))
                return new Sprite { name = Path.GetFileName(path) } as T;
            return null;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
        public static void LogErrorFormat(string format, params object[] args) { Console.WriteLine("[Error] " + format, args); }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string key, string value) { fields.Add(Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(value ?? "")); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }

    /// <summary>Real HTTP through HttpClient; a form is sent URL-encoded.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        public string url { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            task = Run(postData);
        }
        async Task Run(byte[] postData)
        {
            try
            {
                HttpResponseMessage response;
                if (postData == null) response = await client.GetAsync(url);
                else
                {
                    var content = new ByteArrayContent(postData);
                    content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    response = await client.PostAsync(url, content);
                }
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>What builds each scene, registered by the host.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static string activeScene;
        internal static AsyncOperation pending;
        static string pendingName;
        static int frames;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = new AsyncOperation();
            pendingName = sceneName;
            frames = 0;
            return pending;
        }

        internal static void Tick()
        {
            if (pending == null) return;
            var op = pending;
            if (++frames < 4) { op.progress = Math.Min(0.9f, frames * 0.3f); return; }
            pending = null;
            activeScene = pendingName;
            Engine.LoadScene(builders[pendingName]);
            op.progress = 1;
            op.isDone = true;
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // Events are printed to the console instead of being sent to Unity Analytics.
            Console.WriteLine("[Analytics] {0} {{{1}}}", customEventName, string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)));
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }
}
