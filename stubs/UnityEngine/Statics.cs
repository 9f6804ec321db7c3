// Stand-in for the Unity engine: its static services (time, input, saved settings, resources,
// logging) and plain values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public enum KeyCode { None, A, D, R, S, W, UpArrow, DownArrow, LeftArrow, RightArrow, Escape, Mouse0 }

	public static class Input
	{
		public static bool multiTouchEnabled;
		public static Vector3 mousePosition => Engine.MousePosition;
		/// <summary>
		/// Every fixed step owed by the scaled time built up is run, with no cap per frame; Unity
		/// limits a frame's catch-up through Time.maximumDeltaTime, a third of a second by default.
		/// </summary>
		public static bool anyKey => Engine.Held.Count > 0;
		public static bool GetKey(KeyCode key) => Engine.Held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine._Was.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !GetKey(key) && Engine._Was.Contains(key);
		/// <summary>
		/// Only button 0 has a key in this enum, so any other button never reads as pressed or
		/// released, unlike Unity, which also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> _Prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue) => _Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => _Prefs[key] = value;
		public static void SetFloat(string key, float value) => _Prefs[key] = value;
		public static void SetString(string key, string value) => _Prefs[key] = value;
		public static bool HasKey(string key) => _Prefs.ContainsKey(key);
		public static void DeleteKey(string key) => _Prefs.Remove(key);
		/// <summary>
		/// Saving writes nothing: values live only in memory until a Reset without keepPrefs clears
		/// them, unlike Unity, which stores them on disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Resources
	{
		public static Object Load(string path) => Engine.Assets.TryGetValue(path, out Object o) ? o : null;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogException(Exception exception) => Console.WriteLine(exception);
	}

	public static class Application
	{
		/// <summary>
		/// Only logs the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public static class Random
	{
		static readonly System.Random _Random = new System.Random();
		public static float Range(float min, float max) => min + (float)_Random.NextDouble() * (max - min);
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0, length);
		public static float PingPong(float t, float length) => length - Math.Abs(Repeat(t, length * 2) - length);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	// Nothing collides here, so what physics is told to ignore has no effect.
	public static class Physics
	{
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
	}

	public struct LayerMask
	{
		/// <summary>
		/// Every name gives layer 0, unlike Unity, which gives the named layer's index, or -1 for a
		/// name that is not defined.
		/// </summary>
		public static int NameToLayer(string layerName) => 0;
	}

	// Gizmos are drawn by the editor only.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public struct RaycastHit { }

	public enum WrapMode { Default = 0, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum ForceMode { Force, VelocityChange }
	public enum RigidbodyConstraints { None }
	public enum RigidbodyInterpolation { None, Interpolate }
	public enum CollisionDetectionMode { Discrete, ContinuousDynamic }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(sqrMagnitude);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	// Rotation kept as Euler angles in degrees, each within 0 to 360.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => default;
		public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
		internal static Quaternion Euler(Vector3 e) => new Quaternion { eulerAngles = new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360)) };
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color(1, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public static Color Lerp(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}
