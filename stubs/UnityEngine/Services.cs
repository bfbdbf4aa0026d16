// Stand-in for the Unity engine: PlayerPrefs, JsonUtility, WWW, Application and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Kept in PlayerPrefs.json in Application.persistentDataPath; Save writes it.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                        data[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
                return data;
            }
        }

        internal static void Reload() { data = null; }

        public static int GetInt(string key, int defaultValue = 0) { object v; return Data.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Data.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value; }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    /// <summary>Public fields, handed on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also reads and writes public properties, which Unity's JsonUtility
        /// skips.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) { return string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, options); }
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }

    /// <summary>An HTTP GET (through the proxy that http_proxy names, if any) or a file:/// read; empty on failure.</summary>
    public class WWW
    {
        readonly string url;
        readonly Task<byte[]> download;

        public WWW(string url)
        {
            this.url = url;
            download = Task.Run(() => Fetch(url));
        }

        static byte[] Fetch(string url)
        {
            try
            {
                if (url.StartsWith("file:///"))
                {
                    var path = url.Substring("file:///".Length);
                    return File.ReadAllBytes(path.StartsWith("/") ? path : "/" + path);
                }
                var proxy = Environment.GetEnvironmentVariable("http_proxy");
                using (var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) })
                using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
                using (var response = client.GetAsync(url).Result)
                    return response.IsSuccessStatusCode ? response.Content.ReadAsByteArrayAsync().Result : null;
            }
            catch (Exception) { return null; }
        }

        internal void Wait() { download.Wait(); }
        public string text { get { return download.Result == null ? string.Empty : Encoding.UTF8.GetString(download.Result); } }
        /// <summary>Named after the file of the address; null when the download is not a PNG.</summary>
        public Texture2D texture { get { return download.Result == null ? null : Texture2D.FromPng(download.Result, Path.GetFileName(Uri.UnescapeDataString(url))); } }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>The folder that SMASHFU_DATA names, else ~/.smashfu.</summary>
        public static string persistentDataPath
        {
            get { return Environment.GetEnvironmentVariable("SMASHFU_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".smashfu"); }
        }

        /// <summary>
        /// Always Android here; Unity reports the platform the game actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>The game's package name, which the player sets.</summary>
        public static string identifier { get; set; } = string.Empty;

        /// <summary>
        /// Only prints the address; Unity hands it to the system, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }

        public static void Quit()
        {
            Console.WriteLine("quit");
            // Unity closes the application here; this stub only prints and raises a flag for the
            // engine loop.
            Engine.QuitRequested = true;
        }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        /// <summary>The activity answers getPackageName with Application.identifier.</summary>
        public T Call<T>(string methodName)
        {
            if (className == "android.app.Activity" && methodName == "getPackageName") return (T)(object)Application.identifier;
            // Any other call throws here, where Unity would call the Java method through JNI.
            throw new NotSupportedException(className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw new NotSupportedException(className + "." + fieldName);
        }
    }
}
