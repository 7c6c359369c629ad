// A plain stand-in for the Unity engine, written for this project.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	// Only x, y and z as instance fields: callers assign them one by one.
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	// Holds euler angles in degrees, each in [0, 360).
	public struct Quaternion {
		Vector3 m_Euler;
		/// <summary>
		/// In this stub the default value is the identity (all angles zero), whereas a default
		/// Unity Quaternion has all four components zero and is not a valid rotation.
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
		public Vector3 eulerAngles { get { return m_Euler; } }
		public static Quaternion Euler(float x, float y, float z) {
			Quaternion q;
			q.m_Euler = new Vector3(Wrap(x), Wrap(y), Wrap(z));
			return q;
		}
		/// <summary>
		/// Unity's Quaternion.Euler(Vector3) is public, but here game code cannot call it and must
		/// pass three floats.
		/// </summary>
		internal static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
		static float Wrap(float a) {
			a %= 360f;
			return a < 0f ? a + 360f : a;
		}
	}

	public struct Rect {
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color white { get { return new Color(1f, 1f, 1f); } }
	}

	public struct Ray {
		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction / (float)Math.Sqrt(Vector3.Dot(direction, direction));
		}
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Mathf {
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	}
}
