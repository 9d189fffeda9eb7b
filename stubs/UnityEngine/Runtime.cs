// Plain stand-in for the Unity engine's runtime services: Debug, Application, Screen, Time, Input,
// Resources, scene loading, WWW downloads, coroutine yields and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Log.Add(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Host.Log.Add("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Host.Log.Add("Exception: " + exception);
        }

        /// <summary>Scene-view lines are drawn by the editor; the stand-in has none.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        /// <summary>
        /// Always true in this stub; Unity reports false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>The build targets Android.</summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string persistentDataPath
        {
            get { return Host.PersistentDataPath; }
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        /// <summary>
        /// Only records the URL and logs it in this stub; Unity hands the URL to the system to
        /// open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields here; Unity's Screen.width and height are read-only properties
        /// that report the real screen.
        /// </summary>
        public static int width = 1136;
        public static int height = 640;
    }

    public static class Time
    {
        /// <summary>
        /// Plain writable fields that this class never advances; in Unity these are read-only
        /// properties the engine updates each frame.
        /// </summary>
        public static float deltaTime;
        public static float time;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> thisFrame = new HashSet<KeyCode>();

        /// <summary>The host presses a key: it is down and up again during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return thisFrame.Contains(key);
        }

        /// <summary>
        /// Same test as GetKeyDown, so a press reads as down and up in the same frame; Unity
        /// reports the up only in the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return thisFrame.Contains(key);
        }

        internal static void BeginFrame()
        {
            thisFrame.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            thisFrame.Clear();
        }

        internal static void Clear()
        {
            pressed.Clear();
            thisFrame.Clear();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        private static readonly string[] textExtensions = { ".txt", ".xml", ".bytes", ".csv", ".json" };

        /// <summary>
        /// A prefab the host registered under the path, else a .wav clip or a text file of that
        /// name under Host.ResourcesPath (extension left out, as in Unity), else null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var prefab = Host.Prefab(path);
            if (prefab != null && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
            {
                return prefab;
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(AudioClip)) && File.Exists(Path.Combine(Host.ResourcesPath, path + ".wav")))
            {
                return new AudioClip { name = Path.GetFileName(path) };
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            foreach (var extension in textExtensions)
            {
                var file = Path.Combine(Host.ResourcesPath, path + extension);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Host.FindObjectsOfTypeAll(type);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    /// <summary>
    /// Downloads a URL in the background (http, https or file); a coroutine that yields it waits
    /// until the download ends.
    /// </summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task task;
        private byte[] _bytes;

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    var uri = new Uri(url);
                    if (uri.IsFile)
                    {
                        _bytes = File.ReadAllBytes(uri.LocalPath);
                        return;
                    }
                    using (var response = await client.GetAsync(uri))
                    {
                        _bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        public string error { get; private set; }

        public byte[] bytes
        {
            get { return _bytes ?? new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public void Dispose()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>AddComponent adds the required component first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        /// <summary>Raised after a scene was unloaded; the host builds the named scene here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The scene loads at the start of the next frame, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            Host.RequestScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.ActiveScene };
        }

        internal static void ForgetHandlers()
        {
            sceneLoaded = null;
        }

        internal static void RaiseSceneLoaded(string name)
        {
            if (sceneLoaded != null)
            {
                sceneLoaded(new Scene { name = name }, LoadSceneMode.Single);
            }
        }
    }
}
