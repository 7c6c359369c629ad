// A plain stand-in for the Unity engine, written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	// Game time, advanced by Host.RunFrame; the real-time clock runs with it.
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Debug {
		public static void Log(object message) { Write(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args)); }
		static void Write(object message) { if (Host.LogEnabled) Console.WriteLine(message); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		internal static Dictionary<string, object> gPrefs = new Dictionary<string, object>();
		public static string GetString(string key, string defaultValue = "") { return gPrefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { gPrefs[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return gPrefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { gPrefs[key] = value; }
		public static bool HasKey(string key) { return gPrefs.ContainsKey(key); }
		public static void DeleteAll() { gPrefs.Clear(); }
	}

	// Fed by Host.SetMouse and Host.PressButton; only the left mouse button (0) exists.
	public static class Input {
		internal static Vector3 gMousePosition;
		internal static bool gMouseHeld, gMouseDown;
		internal static HashSet<string> gButtonsDown = new HashSet<string>();
		public static Vector3 mousePosition { get { return gMousePosition; } }
		public static bool GetMouseButton(int button) { return button == 0 && gMouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && gMouseDown; }
		public static bool GetButtonDown(string buttonName) { return gButtonsDown.Contains(buttonName); }
	}

	public static class Screen {
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;
	}

	public struct LayerMask {
		internal static Dictionary<string, int> gLayers = new Dictionary<string, int> { { "Default", 0 } };
		// A new name gets the next free layer from 8 up.
		public static int NameToLayer(string layerName) {
			// Unity returns -1 for a layer name that is not defined; this stub registers the name
			// instead.
			if (!gLayers.TryGetValue(layerName, out int l)) gLayers[layerName] = l = gLayers.Count + 7;
			return l;
		}
	}

	public static class Physics {
		// Nearest hit within maxDistance on a collider of an active object whose layer is in layerMask.
		// A ray that starts inside a collider does not hit it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (GameObject g in GameObject.gAll) {
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.m_Components) {
					if (!(c is Collider col)) continue;
					Vector3 oc = ray.origin - (g.m_Transform.position + col.center);
					float b = Vector3.Dot(oc, ray.direction);
					float d = b * b - Vector3.Dot(oc, oc) + col.radius * col.radius;
					if (d < 0f) continue;
					float t = -b - (float)Math.Sqrt(d);
					if (t < 0f || t > maxDistance || (hit && t >= hitInfo.distance)) continue;
					hit = true;
					hitInfo = new RaycastHit { collider = col, distance = t, point = ray.origin + ray.direction * t };
				}
			}
			return hit;
		}
	}

	public static class Random {
		static System.Random gRandom = new System.Random();
		/// <summary>
		/// The generator differs from Unity's, so a given seed yields other numbers than it would
		/// in Unity.
		/// </summary>
		public static void InitState(int seed) { gRandom = new System.Random(seed); }
		/// <summary>
		/// NextSingle gives values in [0, 1), so 1 never comes back and the float Range never
		/// returns its maximum, whereas Unity's value can be 1.
		/// </summary>
		public static float value { get { return gRandom.NextSingle(); } }
		public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : gRandom.Next(minInclusive, maxExclusive); }
		public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }
	}
}
