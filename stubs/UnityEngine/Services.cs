// Stand-in for Unity's static services (Time, Input, Debug, Application, JsonUtility), Texture2D,
// AsyncOperation and SceneManager: only what the project's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13 }

    /// <summary>Keys are pressed by the host for one frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static void Press(KeyCode key) { down.Add(key); }
        public static bool anyKey { get { return down.Count > 0; } }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        internal static void EndFrame() { down.Clear(); }
    }

    public static class Debug
    {
        private static readonly object gate = new object();
        public static void Log(object message)
        {
            lock (gate) Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>Set by the host; the folder where the program keeps its data.</summary>
        public static string persistentDataPath = AppDomain.CurrentDomain.BaseDirectory;
        public static string streamingAssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");

        /// <summary>No browser or viewer here: the request is printed.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads the size of a PNG or JPEG image; the pixels are not kept.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            for (int i = 2; i + 9 < data.Length; )
            {
                if (data[i] != 0xFF) return false;
                byte marker = data[i + 1];
                int length = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
                i += 2 + length;
            }
            return false;
        }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A scene loads at the end of the frame, through the host's builder.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.LoadScene(sceneName);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Named by a using directive only.</summary>
    public class UnityWebRequest { }
}

namespace UnityEngine.Video
{
    /// <summary>Named by a using directive only.</summary>
    public class VideoPlayer { }
}
