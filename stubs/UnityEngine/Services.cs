// Stand-in for the Unity engine's services: Time, Application, Screen, Input and Touch, Handheld,
// PlayerPrefs (kept in a file in the working folder), Debug, Gizmos (editor drawing: nothing here),
// Camera, ParticleSystem, Material, Sprite and SceneManager. There is no renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frameTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = 0f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// Neutral placeholders; the host sets them.
        /// </summary>
        public static string bundleIdentifier = "com.example.game";
        public static string companyName = "ExampleCompany";

        public static void OpenURL(string url)
        {
            Debug.Log("[url] " + url);
        }

        /// <summary>
        /// Ends the host's loop.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("[app] quit");
            Host.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        public static float dpi;
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>
        /// The fingers the host has down.
        /// </summary>
        public static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("[vibrate]");
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// The file that keeps the values between launches, as a phone keeps them.
        /// </summary>
        public static string path = "playerprefs.txt";

        private static Dictionary<string, int> Load()
        {
            return File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static bool HasKey(string key) { return Load().ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Load().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Load();
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            File.Delete(path);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Print(message.ToString());
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius) { }

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Orthographic: pixels (0, 0 bottom left) to world units around the camera's position.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3(
                center.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                center.y + (position.y / Screen.height * 2f - 1f) * orthographicSize,
                center.z + position.z);
        }
    }

    /// <summary>
    /// Keeps a play time: it runs on game time while playing, and Simulate advances it by hand.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop = true;
        public float time;
        private bool playing;

        public bool isPlaying { get { return playing && (loop || time < duration); } }

        public void Play()
        {
            playing = true;
            time = 0f;
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = restart ? t : time + t;
        }

        internal void Advance(float deltaTime)
        {
            if (isPlaying)
            {
                time += deltaTime;
            }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            /// <summary>
            /// The host registers how each scene index is built.
            /// </summary>
            public static void AddScene(int index, Action build)
            {
                Host.scenes[index] = build;
            }

            /// <summary>
            /// At the end of the frame: every object not kept with DontDestroyOnLoad is destroyed,
            /// then the scene is built.
            /// </summary>
            public static void LoadScene(int sceneBuildIndex)
            {
                if (!Host.scenes.ContainsKey(sceneBuildIndex))
                {
                    throw new ArgumentException("Scene " + sceneBuildIndex + " is not registered");
                }

                Host.pendingScene = sceneBuildIndex;
            }
        }
    }
}
