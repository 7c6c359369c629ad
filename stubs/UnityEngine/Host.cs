// A plain stand-in for the Unity engine, written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// The host's calls: what the engine does by itself or through the editor and devices, with no
	/// public name in the engine (run a frame, register a prefab, press a button, move the mouse, reset).
	/// </summary>
	public static class Host {
		internal static List<Coroutine> gCoroutines = new List<Coroutine>();
		static Dictionary<string, GameObject> gPrefabs = new Dictionary<string, GameObject>();
		static readonly Vector3 gGravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>Debug.Log/LogWarning/LogError/LogFormat print to the console only while true.</summary>
		public static bool LogEnabled = true;

		/// <summary>
		/// Destroys every object (OnDestroy runs), forgets the prefabs and coroutines, and resets time,
		/// PlayerPrefs, input and layers (only "Default" is left).
		/// </summary>
		public static void Reset() {
			foreach (GameObject g in GameObject.gAll.ToArray()) {
				try {
					if (g && !g.m_Transform.m_Parent) Object.Destroy(g);
				} catch (Exception e) {
					Debug.LogError(e);
				}
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
			}
			GameObject.gAll.Clear();
			gPrefabs.Clear();
			gCoroutines.Clear();
			PlayerPrefs.gPrefs.Clear();
			Time.time = Time.deltaTime = 0f;
			Time.frameCount = 0;
			Input.gMousePosition = Vector3.zero;
			Input.gMouseHeld = Input.gMouseDown = false;
			Input.gButtonsDown.Clear();
			LayerMask.gLayers.Clear();
			LayerMask.gLayers["Default"] = 0;
		}

		/// <summary>
		/// One frame: advances Time by dt; moves non-kinematic rigidbodies; calls Start on behaviours
		/// that have not started, then Update on every enabled behaviour of active objects in creation
		/// order; steps the coroutines whose wait is over; then clears the one-frame input.
		/// </summary>
		public static void RunFrame(float dt = 1f / 30f) {
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			GameObject[] all = GameObject.gAll.ToArray();
			foreach (GameObject g in all) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components.ToArray()) {
					if (c is Rigidbody r && !r.isKinematic) {
						r.velocity += gGravity * dt;
						r.transform.position += r.velocity * dt;
					}
				}
			}
			foreach (string message in new[] { "Start", "Update" }) {
				foreach (GameObject g in all) {
					foreach (Component c in g.m_Components.ToArray()) {
						if (!(c is Behaviour b) || !b || !b.m_Enabled || !g.activeInHierarchy) continue;
						if (message == "Update" && b.m_Started) b.Send(message);
						else if (message == "Start" && !b.m_Started) {
							b.m_Started = true;
							b.Send(message);
						}
					}
				}
			}
			foreach (Coroutine co in gCoroutines.ToArray()) {
				if (co.m_Done) continue;
				if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) co.m_Done = true;
				else if (co.Ready) co.Step();
			}
			gCoroutines.RemoveAll(co => co.m_Done);
			Input.gMouseDown = false;
			Input.gButtonsDown.Clear();
		}

		/// <summary>Runs n frames of the default length.</summary>
		public static void RunFrames(int n) {
			for (int i = 0; i < n; i++) RunFrame();
		}

		/// <summary>Runs frames until done() is true (checked before each frame); false if maxFrames ran out first.</summary>
		public static bool RunUntil(Func<bool> done, int maxFrames = 10000) {
			for (int i = 0; i < maxFrames; i++) {
				if (done()) return true;
				RunFrame();
			}
			return done();
		}

		/// <summary>
		/// Makes the object a prefab asset under that name: it is made inactive and never runs, is never
		/// found and never updated, while Object.Instantiate clones it (clones take its activeSelf, so
		/// call prefab.SetActive(true) after registering to get clones that wake at once).
		/// </summary>
		public static void RegisterPrefab(string name, GameObject prefab) {
			bool was = prefab.activeInHierarchy;
			prefab.m_Asset = true;
			prefab.m_ActiveSelf = false;
			prefab.Changed(was);
			gPrefabs[name] = prefab;
		}

		/// <summary>The prefab registered under that name, or null.</summary>
		public static GameObject GetPrefab(string name) {
			return gPrefabs.TryGetValue(name, out GameObject g) ? g : null;
		}

		/// <summary>Input.GetButtonDown(action) is true from now until the end of the next RunFrame.</summary>
		public static void PressButton(string action) {
			Input.gButtonsDown.Add(action);
		}

		/// <summary>
		/// Sets Input.mousePosition and whether the left button is held (both stay until changed); a
		/// press also makes GetMouseButtonDown(0) true until the end of the next RunFrame.
		/// </summary>
		public static void SetMouse(Vector3 screenPos, bool leftDown) {
			Input.gMousePosition = screenPos;
			if (leftDown && !Input.gMouseHeld) Input.gMouseDown = true;
			Input.gMouseHeld = leftDown;
		}

		/// <summary>Sets Screen.width and Screen.height (1920 x 1080 at start).</summary>
		public static void SetScreen(int width, int height) {
			Screen.width = width;
			Screen.height = height;
		}

		// Stops the coroutines whose behaviour was destroyed or whose object left the active hierarchy.
		internal static void StopDead() {
			foreach (Coroutine co in gCoroutines) if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) co.m_Done = true;
		}
	}
}
