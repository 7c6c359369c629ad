// A plain stand-in for the Unity engine, written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		// Every live GameObject, in creation order: the scene.
		internal static List<GameObject> gAll = new List<GameObject>();
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		// A registered prefab: never active in the hierarchy, so it never runs as a scene object.
		internal bool m_Asset;

		public GameObject(string name) {
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			gAll.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy {
			get { return m_ActiveSelf && !m_Asset && !m_Destroyed && (!m_Transform.m_Parent || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			Changed(was);
		}

		// Adds a component; AddComponent<RectTransform>() replaces the Transform, keeping its place and values.
		public T AddComponent<T>() where T : Component {
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.m_GameObject = this;
			if (c is Transform t) {
				Transform o = m_Transform;
				t.m_Parent = o.m_Parent;
				t.m_Children = o.m_Children;
				t.m_LocalPosition = o.m_LocalPosition;
				t.m_LocalRotation = o.m_LocalRotation;
				t.m_LocalScale = o.m_LocalScale;
				if (o.m_Parent) o.m_Parent.m_Children[o.m_Parent.m_Children.IndexOf(o)] = t;
				foreach (Transform ch in t.m_Children) ch.m_Parent = t;
				m_Components[0] = m_Transform = t;
				o.m_Destroyed = true;
			} else m_Components.Add(c);
			if (activeInHierarchy) c.Wake();
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in m_Components) if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>() {
			List<T> r = new List<T>();
			foreach (Component c in m_Components) if (c is T t) r.Add(t);
			return r.ToArray();
		}

		internal void Changed(bool was) {
			bool now = activeInHierarchy;
			if (now && !was) Activate();
			else if (was && !now) {
				Deactivate();
				Host.StopDead();
			}
		}

		// Awake (first time) and OnEnable down the hierarchy that just became active.
		internal void Activate() {
			foreach (Component c in m_Components.ToArray()) if (activeInHierarchy && !c.m_Destroyed) c.Wake();
			foreach (Transform t in m_Transform.m_Children.ToArray()) if (t.m_GameObject.activeInHierarchy) t.m_GameObject.Activate();
		}

		void Deactivate() {
			foreach (Component c in m_Components.ToArray()) if (c is Behaviour b) b.Disable();
			foreach (Transform t in m_Transform.m_Children.ToArray()) if (t.m_GameObject.m_ActiveSelf) t.m_GameObject.Deactivate();
		}

		internal void Kill() {
			Deactivate();
			foreach (Component c in m_Components.ToArray()) c.Kill();
			foreach (Transform t in m_Transform.m_Children.ToArray()) t.m_GameObject.Kill();
			m_Destroyed = true;
			gAll.Remove(this);
		}
	}
}
