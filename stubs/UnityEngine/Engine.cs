// Stand-in for Unity's engine services: time, input, screen, log, saved prefs, resources, camera,
// canvas, animation, particles, audio and textures. Nothing is drawn and no sound is played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds in this stub, whereas Unity reports how long the last frame really
        /// took.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public enum KeyCode { LeftArrow = 276, RightArrow = 275 }

    public static class Input
    {
        internal static bool mouseDown;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1242 by 2208 here, whereas Unity reports the actual screen or
        /// window size.
        /// </summary>
        public static int width { get { return 1242; } }
        public static int height { get { return 2208; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) { return layerName == "UI" ? 5 : layerName == "Default" ? 0 : -1; }
    }

    // Saved in one file, PlayerPrefs.json, in the player's data folder.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string FilePath { get { return Path.Combine(UnityPlayer.dataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : string.Empty; }
        /// <summary>
        /// Writes the file on every call, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(UnityPlayer.dataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    // Loads from the Resources folder beside the program: <path>.json is a TextAsset,
    // <path>.prefab a GameObject, <path>.wav an AudioClip.
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".json")) asset = new TextAsset(File.ReadAllText(file + ".json"));
            else if (File.Exists(file + ".prefab")) asset = Prefab.Parse(Path.GetFileName(path), File.ReadAllLines(file + ".prefab"));
            else if (File.Exists(file + ".wav")) asset = new AudioClip();
            else return null;
            asset.name = Path.GetFileName(path);
            cache[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { name = "Texture2D " + width + "x" + height; }
        // Nothing is rendered here, so the pixels read are blank.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Mesh : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public enum CameraClearFlags { Skybox = 1, Depth = 3 }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags;
        public bool orthographic;
        public float nearClipPlane, farClipPlane;
        public int cullingMask;

        public static Camera main
        {
            get
            {
                // Unlike Unity, this loop does not check that the Camera component is enabled, so
                // a disabled camera can still be returned.
                foreach (GameObject go in UnityPlayer.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }
    }

    public class GUILayer : Behaviour { }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public bool pixelPerfect;
        public Camera worldCamera;
    }

    // Plays no animation.
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    // Shows no particles.
    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Pause() { }
    }

    // Plays nothing; starting and stopping a looped clip is logged.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// Stays true from Play until Stop, whereas Unity turns it false once a clip that does not
        /// loop has finished.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Log("AudioSource: play " + (clip == null ? "nothing" : clip.name)); }
        public void Stop() { if (isPlaying) Debug.Log("AudioSource: stop " + (clip == null ? "nothing" : clip.name)); isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { Debug.Log("AudioSource: play once " + (oneShot == null ? "nothing" : oneShot.name)); }
    }
}
