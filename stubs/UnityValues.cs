// Stand-in for Unity's value types and static services (math, colours, rectangles, time, logging, PlayerPrefs, screen, application).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		/// <summary>
		/// t is not clamped, so t = 2 between (0,0,0) and (1,0,0) gives (2,0,0), unlike Unity's
		/// Vector3.Lerp, which clamps t to 0..1.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		/// <summary>
		/// t is not clamped here, unlike Unity's Color.Lerp, which clamps t to 0..1.
		/// </summary>
		public static Color Lerp(Color x, Color y, float t) { return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Rect(Rect r) : this(r.x, r.y, r.width, r.height) { }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		public override string ToString() { return string.Format("(x:{0:F0}, y:{1:F0}, w:{2:F0}, h:{3:F0})", x, y, width, height); }
	}

	public struct Plane { }

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Clamp01(float t) { return t < 0 ? 0 : t > 1 ? 1 : t; }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Log(float f) { return (float)Math.Log(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed 0 makes every run produce the same sequence, unlike Unity, which seeds
		/// its generator differently at each start.
		/// </summary>
		static System.Random random = new System.Random(0);
		public static int seed { set { random = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public const float Step = 1f / 60f;
		internal static double now;
		public static float timeScale = 1;
		public static float deltaTime { get { return Step * timeScale; } }
		public static float time { get { return (float)now; } }
		public static int frameCount;
	}

	public static class Debug
	{
		/// <summary>
		/// This is always true here, whereas Unity reports false in a release player.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "fruit-game");
		/// <summary>
		/// This is always LinuxPlayer whatever machine runs the host, unlike Unity, which reports
		/// the real platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate;
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return Engine.pendingLoad = new AsyncOperation();
		}
		public static void Quit() { Engine.HasQuit = true; }
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 800;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	/// <summary>Values live in PlayerPrefs.txt under persistentDataPath, one "kind key value" line each, written on every change.</summary>
	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get {
				if (loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							string[] p = line.Split('\t');
							string v = Uri.UnescapeDataString(p[2]);
							values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? (object)int.Parse(v) : v;
						}
					}
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// The whole file is rewritten on every change, unlike Unity, which keeps changes in
			// memory until PlayerPrefs.Save or quitting.
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values) {
				lines.Add((kv.Value is int ? "i" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value.ToString()));
			}
			File.WriteAllLines(FilePath, lines);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
		public static IEnumerable<KeyValuePair<string, object>> All { get { return Values; } }
	}

	public enum KeyCode { None, Escape, Menu, LeftArrow, RightArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	/// <summary>Fed by the host through Engine.SetMouse and Engine.PressKey; a desktop has no touches.</summary>
	public static class Input
	{
		internal static bool held, wasHeld;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// The button name is ignored: every name reads the single held flag set through
		/// Engine.SetMouse, unlike Unity's named input buttons.
		/// </summary>
		public static bool GetButtonDown(string name) { return held && !wasHeld; }
		public static bool GetButton(string name) { return held; }
		public static bool GetButtonUp(string name) { return !held && wasHeld; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public class Coroutine : YieldInstruction
	{
		internal Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
		internal double waitUntil;
		internal YieldInstruction waitFor;
		internal int lastFrame = -1;
		internal bool Done { get { return stack.Count == 0; } }
	}
}
