// Stand-in for Unity's value types and static services (Vector3, Quaternion, Color, Mathf, Time, Input,
// Debug, Screen, Application, PlayerPrefs, SystemInfo, JsonUtility). Not Unity: only what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        /// <summary>
        /// Unity prints vector components with a fixed count of decimals; this format drops
        /// trailing zeros, so one, half and zero print as (1, 0.5, 0).
        /// </summary>
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 e) { return new Quaternion { eulerAngles = e }; }
        /// <summary>Turns about z only: the UI never turns in the other axes.</summary>
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double a = q.eulerAngles.z * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color Lerp(Color x, Color y, float t) { return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }
        public override string ToString() { return string.Format("RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
    }

    public static class Time
    {
        /// <summary>
        /// Unity's deltaTime is read-only and measured each frame; here it is a public field that
        /// starts at the engine's fixed frame time, so every frame advances time by the same step.
        /// </summary>
        public static float deltaTime = Engine.FrameTime;
        public static float time;
    }

    public enum KeyCode { None, A, S, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool mouseDown, mouseUp;
        public static Vector3 mousePosition;
        public static void PressKey(KeyCode k) { down.Add(k); }
        public static void PressMouse(bool press) { if (press) mouseDown = true; else mouseUp = true; }
        internal static void EndFrame() { down.Clear(); mouseDown = mouseUp = false; }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        /// <summary>
        /// The button argument is ignored, so every mouse button reports the same press, unlike
        /// Unity, which tracks each button apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return mouseDown; }
        public static bool GetMouseButtonUp(int button) { return mouseUp; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output("log: " + message); }
        public static void LogError(object message) { Engine.Output("error: " + message); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720; Unity reports the size of the actual window or display.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The setting UNITY_DATA_PATH, else a folder under the user's home; made when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "ear-training");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Reachable when any network interface other than loopback is up.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        /// <summary>
        /// Unity closes the player here; this stub only prints "quit" and raises a flag.
        /// </summary>
        public static void Quit() { Engine.Output("quit"); Engine.quit = true; }
    }

    /// <summary>Kept as key=value lines in PlayerPrefs.txt under the data path.</summary>
    public static class PlayerPrefs
    {
        static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, string> Read()
        {
            return File.Exists(File_) ? File.ReadAllLines(File_).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1)) : new Dictionary<string, string>();
        }
        public static int GetInt(string key) { return Read().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0; }
        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value.ToString();
            File.WriteAllLines(File_, all.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Unity derives this identifier from the device; here it is only the machine name.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
        }
    }
}
