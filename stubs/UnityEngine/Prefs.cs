// Stand-in for the Unity engine (UnityEngine), not Unity itself: PlayerPrefs saved to a JSON file, Resources, TextAsset, WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    public static string FilePath = Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
    static Dictionary<string, object> data;
    static string loaded;

    // The file holds {"key": {"int": 5}} / {"float": 1.5} / {"string": "x"}.
    static Dictionary<string, object> Data
    {
        get
        {
            if (data != null && loaded == FilePath) return data;
            data = new Dictionary<string, object>();
            loaded = FilePath;
            if (!File.Exists(FilePath)) return data;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        foreach (JsonProperty v in p.Value.EnumerateObject())
                            data[p.Name] = v.Name == "int" ? v.Value.GetInt32() : v.Name == "float" ? v.Value.GetSingle() : (object)v.Value.GetString();
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
            }
            return data;
        }
    }

    public static void Save()
    {
        var w = new Dictionary<string, Dictionary<string, object>>();
        foreach (var kv in Data) w[kv.Key] = new Dictionary<string, object> { [kv.Value is int ? "int" : kv.Value is float ? "float" : "string"] = kv.Value };
        string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
        Directory.CreateDirectory(dir);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(w));
    }
    /// <summary>
    /// Every set writes the file at once in this stub, whereas Unity keeps changes in memory until
    /// Save or a normal quit.
    /// </summary>
    static void Set(string key, object v) { Data[key] = v; Save(); }
    static T Get<T>(string key, T def) => Data.TryGetValue(key, out object v) && v is T t ? t : def;

    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static void SetInt(string key, int value) { Set(key, value); }
    public static void SetFloat(string key, float value) { Set(key, value); }
    public static void SetString(string key, string value) { Set(key, value ?? ""); }
    public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
}

public class TextAsset : Object
{
    public TextAsset(string text) { this.text = text; }
    public string text { get; private set; } = "";
}

public static class Resources
{
    // A registered asset by name, else a text file from Engine.ResourcesFolder.
    public static Object Load(string path)
    {
        if (Engine.resources.TryGetValue(path, out Object o) && o != null) return o;
        foreach (string ext in new[] { ".json", ".txt", "" })
        {
            string f = Path.Combine(Engine.ResourcesFolder, path + ext);
            if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(path) };
        }
        return null;
    }
    public static T Load<T>(string path) where T : Object => Load(path) as T;
}

public class WWW : CustomYieldInstruction
{
    public WWW(string url)
    {
        try
        {
            byte[] bytes;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                    bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            else bytes = File.ReadAllBytes(url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url);
            text = Encoding.UTF8.GetString(bytes);
        }
        catch (Exception e)
        {
            error = e.Message;
            text = "";
        }
    }
    public string text { get; }
    public string error { get; }
    // Done at once: the download finishes in the constructor.
    public override bool keepWaiting => false;
}
