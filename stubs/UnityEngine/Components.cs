// A plain stand-in for the Unity engine, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject m_GameObject;
		internal bool m_Awoken;
		static Dictionary<(Type, string), MethodInfo> gMessages = new Dictionary<(Type, string), MethodInfo>();

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

		// Calls the parameterless instance method of that name (Awake, Start, Update, OnEnable, OnDisable, OnDestroy) if the class has one.
		internal void Send(string message) {
			Type type = GetType();
			if (!gMessages.TryGetValue((type, message), out MethodInfo mi)) {
				for (Type t = type; t != null && mi == null; t = t.BaseType)
					mi = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				gMessages[(type, message)] = mi;
			}
			if (mi == null) return;
			try {
				mi.Invoke(this, null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal void Wake() {
			if (!m_Awoken) {
				m_Awoken = true;
				Send("Awake");
			}
			if (this is Behaviour b && b.m_Enabled && !b.m_OnEnabled && m_GameObject.activeInHierarchy) {
				b.m_OnEnabled = true;
				Send("OnEnable");
			}
		}

		internal void Kill() {
			if (this is Behaviour b) b.Disable();
			if (m_Awoken) Send("OnDestroy");
			m_Destroyed = true;
		}
	}

	public class Behaviour : Component {
		internal bool m_Enabled = true;
		internal bool m_OnEnabled;
		internal bool m_Started;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (!m_Awoken || !m_GameObject.activeInHierarchy) return;
				if (value) Wake();
				else Disable();
			}
		}

		internal void Disable() {
			if (!m_OnEnabled) return;
			m_OnEnabled = false;
			Send("OnDisable");
		}
	}

	public class MonoBehaviour : Behaviour {
		// Runs the routine to its first yield now; the rest runs in later frames (see Host.RunFrame).
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!m_GameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = this;
			co.m_Stack.Push(routine);
			Host.gCoroutines.Add(co);
			co.Step();
			return co;
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_Frame;
		internal float m_Until;
		internal bool m_Done;

		// Waits at least one frame; then for the time of a WaitForSeconds or the end of a yielded Coroutine.
		internal bool Ready {
			get { return Time.frameCount > m_Frame && (m_Wait is Coroutine c ? c.m_Done : Time.time >= m_Until); }
		}

		// Runs to the next yield; a yielded IEnumerator runs inside as a sub-coroutine.
		internal void Step() {
			while (!m_Done && m_Stack.Count > 0) {
				IEnumerator e = m_Stack.Peek();
				if (!e.MoveNext()) {
					m_Stack.Pop();
					continue;
				}
				if (e.Current is IEnumerator sub) {
					m_Stack.Push(sub);
					continue;
				}
				m_Wait = e.Current;
				m_Frame = Time.frameCount;
				m_Until = m_Wait is WaitForSeconds w ? Time.time + w.m_Seconds : 0f;
				return;
			}
			m_Done = true;
			// A coroutine waiting on this one goes on at once, as in the engine.
			foreach (Coroutine w in Host.gCoroutines.ToArray()) if (w.m_Wait == this && !w.m_Done) w.Step();
		}
	}

	public class WaitForSeconds {
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	// Positions ignore rotation and scale: position = parent.position + localPosition.
	// Rotations compose by adding euler angles (exact for turns about one axis).
	public class Transform : Component {
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation;
		internal Vector3 m_LocalScale = Vector3.one;

		public Transform parent { get { return m_Parent; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 position {
			get { return m_Parent ? m_Parent.position + m_LocalPosition : m_LocalPosition; }
			set { m_LocalPosition = m_Parent ? value - m_Parent.position : value; }
		}
		public Quaternion rotation {
			get { return m_Parent ? Quaternion.Euler(m_Parent.rotation.eulerAngles + m_LocalRotation.eulerAngles) : m_LocalRotation; }
			set { m_LocalRotation = m_Parent ? Quaternion.Euler(value.eulerAngles - m_Parent.rotation.eulerAngles) : value; }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		// worldPositionStays keeps the world position and rotation; otherwise the local values are kept.
		public void SetParent(Transform p, bool worldPositionStays) {
			bool was = m_GameObject.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (m_Parent) m_Parent.m_Children.Remove(this);
			m_Parent = p ? p : null;
			if (m_Parent) m_Parent.m_Children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			m_GameObject.Changed(was);
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		// Pivot at the centre.
		public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
	}

	// Orthographic, looking along +z from its position (rotation ignored): the view is 2*orthographicSize
	// world units high and Screen.width/Screen.height times that wide, centred on the camera.
	public class Camera : Behaviour {
		public float orthographicSize { get; set; } = 5f;

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 c = transform.position;
			float h = 2f * orthographicSize, w = h * Screen.width / Screen.height;
			return new Vector3((position.x - c.x) / w + 0.5f, (position.y - c.y) / h + 0.5f, position.z - c.z);
		}

		// The ray starts on the camera's plane under the screen point and runs along +z.
		public Ray ScreenPointToRay(Vector3 pos) {
			Vector3 c = transform.position;
			float h = 2f * orthographicSize, w = h * Screen.width / Screen.height;
			return new Ray(new Vector3(c.x + (pos.x / Screen.width - 0.5f) * w, c.y + (pos.y / Screen.height - 0.5f) * h, c.z), new Vector3(0f, 0f, 1f));
		}
	}

	// A sphere of radius around transform.position + center (scale ignored).
	public class Collider : Component {
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	// Moved each frame by Host.RunFrame with velocity and gravity unless kinematic.
	public class Rigidbody : Component {
		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }
	}

	public class CanvasGroup : Behaviour {
	}

	public class Sprite : Object {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}
}
