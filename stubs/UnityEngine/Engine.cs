// Stand-in for the Unity engine's services: Time, Input, Debug, Application, Screen, PlayerPrefs, JsonUtility,
// Resources, SceneManager, yield instructions and layers.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Unity smooths deltaTime over recent frames; this returns it unchanged.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        None, Space, Escape, UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) => Host.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Emit("log: " + message);
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName => Host.sceneName;
        public static string identifier => Host.settings.Value.GetProperty("identifier").GetString();

        public static void OpenURL(string url) => Host.Emit("url: " + url);

        public static void Quit()
        {
            Host.quit = true;
            Host.Emit("quit");
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();

        public static IReadOnlyDictionary<string, object> all => prefs;
        public static int GetInt(string key) => prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json writes public fields and public properties here. Unity's JsonUtility
        /// writes public and [SerializeField] fields but no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.resources.TryGetValue(path, out Object o) ? o : null;
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) =>
            Host.settings.Value.GetProperty("layers").TryGetProperty(layerName, out JsonElement e) ? e.GetInt32() : -1;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);

        public static void LoadScene(int sceneBuildIndex) =>
            Host.RequestScene(Host.settings.Value.GetProperty("scenes")[sceneBuildIndex].GetString());
    }
}
