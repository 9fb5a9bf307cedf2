// Stand-in for Unity's PlayerPrefs and WWW (UnityEngine). PlayerPrefs keeps its keys in a file under
// Application.persistentDataPath, written on each change, so a second start continues the saved game.
// WWW reads http(s) through HttpClient and file:// or plain paths from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Saved
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Saved data = new Saved();
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Load()
        {
            data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Saved>(File.ReadAllText(FilePath)) : new Saved();
        }
        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
        }
        static void Remove(string key) { data.ints.Remove(key); data.floats.Remove(key); data.strings.Remove(key); }

        public static bool HasKey(string key) => data.ints.ContainsKey(key) || data.floats.ContainsKey(key) || data.strings.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => data.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Each set or delete writes the file at once; Unity's PlayerPrefs writes to disk on Save
        /// or on quit, and its public Save method has no counterpart here.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); data.strings[key] = value ?? ""; Save(); }
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { data = new Saved(); Save(); }
    }

    public class WWW : YieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> task;
        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
                task = http.GetByteArrayAsync(url);
            else
            {
                string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
                try { task = Task.FromResult(File.ReadAllBytes(path)); }
                catch (Exception e) { task = Task.FromException<byte[]>(e); }
            }
        }
        public bool isDone => task.IsCompleted;
        public string error => !task.IsCompleted ? null : task.IsFaulted ? (task.Exception.InnerException ?? task.Exception).Message : null;
        public byte[] bytes => task.IsCompletedSuccessfully ? task.Result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public void Dispose() { }
    }
}
