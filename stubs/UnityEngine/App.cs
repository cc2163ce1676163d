// Stand-in for the Unity engine: the application, scenes (UnityEngine.SceneManagement),
// PlayerPrefs and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    #region Application
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    /// <summary>
    /// Scene loading by name or build index, the data folders (Assets/ under the working folder)
    /// and a browser stand-in that prints the address it is asked to open.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// Set by the host to take the machine off line.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string dataPath { get { return Path.GetFullPath("Assets"); } }
        public static string persistentDataPath { get { return dataPath; } }
        public static int loadedLevel { get { return EngineHost.loaded.Count > 0 ? EngineHost.loaded[0].buildIndex : -1; } }

        public static void LoadLevel(string name) { EngineHost.LoadScene(name, false); }
        public static void LoadLevel(int index) { EngineHost.LoadScene(EngineHost.sceneNames[index], false); }
        public static void LoadLevelAdditive(string name) { EngineHost.LoadScene(name, true); }
        public static void OpenURL(string url) { EngineHost.Print("Browser opens " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Print(message?.ToString()); }
    }

    /// <summary>
    /// Values kept in a JSON file under persistentDataPath, read and written on every call.
    /// </summary>
    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, float> Load()
        {
            return System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, float>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, float>();
        }

        public static float GetFloat(string key) { return Load().TryGetValue(key, out float v) ? v : 0; }

        public static void SetFloat(string key, float value)
        {
            Dictionary<string, float> prefs = Load();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }
    }

    /// <summary>
    /// Work that may finish later; the stand-in's requests finish before it is returned.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
    #endregion
}

namespace UnityEngine.SceneManagement
{
    #region Scenes
    public struct Scene
    {
        public string name { get; private set; }
        public int buildIndex { get; private set; }
        internal int handle;
        internal Scene(string name, int buildIndex, int handle) : this() { this.name = name; this.buildIndex = buildIndex; this.handle = handle; }
    }

    /// <summary>
    /// A single load replaces every scene but the objects kept with DontDestroyOnLoad; an
    /// additive load adds one.
    /// </summary>
    public static class SceneManager
    {
        public static int sceneCount { get { return EngineHost.loaded.Count; } }
        public static Scene GetSceneAt(int index) { return EngineHost.loaded[index]; }
        public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName, false); }
        public static bool UnloadScene(string sceneName) { EngineHost.UnloadScene(sceneName); return true; }
    }
    #endregion
}
