// Stand-in for the Unity engine (not the engine): input, time, screen, the application, saved
// values and the small attributes and helpers that src/ calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { A, D, E, I, K, L, O, P, R, S, U, W, Return, Backspace, Space, Escape, Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6 }

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>(), down = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		internal static void Reset() { held.Clear(); before.Clear(); down.Clear(); axes.Clear(); }
		internal static void BeginFrame() { down.Clear(); foreach (string k in held) if (!before.Contains(k)) down.Add(k); }
		internal static void EndFrame() { before.Clear(); before.UnionWith(held); }

		// For the example: what is held, by the scripts' key names ("d", "space", "keypad1", "Fire1").
		public static void Hold(string key) { held.Add(key.ToLowerInvariant()); }
		public static void Release(string key) { held.Remove(key.ToLowerInvariant()); }
		public static void SetMouse(float x, float y, float wheel)
		{
			axes["Mouse X"] = x; axes["Mouse Y"] = y; axes["Mouse ScrollWheel"] = wheel;
		}

		static string Name(KeyCode k) { return k.ToString().ToLowerInvariant(); }
		public static bool GetKey(string key) { return held.Contains(key.ToLowerInvariant()); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(string key) { return down.Contains(key.ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetButtonDown(string button) { return GetKeyDown(button); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		/// <summary>
		/// Here the mouse axes keep the last values given to SetMouse in every frame, whereas
		/// Unity's report each frame's movement.
		/// </summary>
		public static float GetAxis(string axis) { float v; return axes.TryGetValue(axis, out v) ? v : 0; }
	}

	public static class Time
	{
		/// <summary>
		/// Every frame is 0.02 s here, whereas Unity measures the real time between frames.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - Engine.levelLoadTime; } }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool lockCursor { get; set; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) { Engine.levelToLoad = index; }
		public static void Quit() { if (!Engine.Quitting) Engine.Log("quit"); Engine.Quitting = true; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		/// <summary>
		/// Values live only in memory and Engine.Reset clears them, whereas Unity saves them to
		/// disk across runs.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; }
		public static int GetInt(string key) { int v; return values.TryGetValue(key, out v) ? v : 0; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		// An editor aid: draws nothing here.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPCAttribute : Attribute { }
}
