// A plain stand-in for the Unity engine, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal string m_Name;
		internal bool m_Destroyed;
		static Dictionary<Type, List<FieldInfo>> gRefFields = new Dictionary<Type, List<FieldInfo>>();

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }
		// A destroyed object equals null.
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(a, null)) return !b;
			if (ReferenceEquals(b, null)) return !a;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Unlike Unity, which destroys the object at the end of the current frame, this stub
		/// destroys it at once, the way DestroyImmediate would. OnDisable and OnDestroy run and the
		/// object compares equal to null before this call returns.
		/// </summary>
		public static void Destroy(Object obj) {
			if (!obj) return;
			if (obj is GameObject g) {
				Transform p = g.m_Transform.m_Parent;
				if (p) p.m_Children.Remove(g.m_Transform);
				g.Kill();
			} else if (obj is Transform) {
				Debug.LogError("Can't destroy the Transform of '" + obj.name + "'; destroy the GameObject instead.");
				return;
			} else if (obj is Component c) {
				c.Kill();
				c.m_GameObject.m_Components.Remove(c);
			} else obj.m_Destroyed = true;
			Host.StopDead();
		}

		// First live component (or GameObject) of type T on an object active in the hierarchy, in creation order.
		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject g in GameObject.gAll) {
				if (!g.activeInHierarchy) continue;
				if (g is T go) return go;
				foreach (Component c in g.m_Components) if (c is T t) return t;
			}
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object {
			return Clone(original, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return Clone(original, t => { t.m_LocalPosition = position; t.m_LocalRotation = rotation; });
		}

		// Clones the whole hierarchy, points every reference into it at the clone, then wakes the clone.
		static T Clone<T>(T original, Action<Transform> place) where T : Object {
			GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
			if (ReferenceEquals(src, null)) {
				Object o = (Object)((Object)original).MemberwiseClone();
				o.m_Name = original.name + "(Clone)";
				return (T)o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject g = CloneTree(src, null, map);
			g.m_Name = src.name + "(Clone)";
			g.m_Transform.m_LocalPosition = src.m_Transform.position;
			g.m_Transform.m_LocalRotation = src.m_Transform.rotation;
			if (place != null) place(g.m_Transform);
			foreach (Object o in map.Values) if (o is Component c) Remap(c, map);
			if (g.activeInHierarchy) g.Activate();
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map) {
			GameObject g = (GameObject)s.MemberwiseClone();
			g.m_Asset = false;
			g.m_Components = new List<Component>();
			map[s] = g;
			GameObject.gAll.Add(g);
			foreach (Component c in s.m_Components) {
				// MemberwiseClone copies every instance field, private and non-serialized ones
				// included, whereas Unity copies only serialized fields and leaves the rest at
				// their initial values.
				Component k = (Component)c.MemberwiseClone();
				k.m_GameObject = g;
				k.m_Awoken = false;
				if (k is Behaviour b) b.m_Started = b.m_OnEnabled = false;
				g.m_Components.Add(k);
				map[c] = k;
			}
			Transform t = g.m_Transform = (Transform)map[s.m_Transform];
			t.m_Parent = parent;
			t.m_Children = new List<Transform>();
			foreach (Transform ch in s.m_Transform.m_Children) t.m_Children.Add(CloneTree(ch.m_GameObject, t, map).m_Transform);
			return g;
		}

		static void Remap(Component c, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in RefFields(c.GetType())) {
				object v = f.GetValue(c);
				Object n;
				if (v is Object o) {
					if (map.TryGetValue(o, out n)) f.SetValue(c, n);
					continue;
				}
				IList l = v as IList;
				if (l == null) continue;
				IList copy = null;
				for (int i = 0; i < l.Count; i++) {
					if (!(l[i] is Object e) || !map.TryGetValue(e, out n)) continue;
					if (copy == null) copy = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType(), v);
					copy[i] = n;
				}
				if (copy != null) f.SetValue(c, copy);
			}
		}

		// Fields of the game's own classes that hold an Object, an array of them or a List of them.
		static List<FieldInfo> RefFields(Type type) {
			if (gRefFields.TryGetValue(type, out List<FieldInfo> r)) return r;
			r = new List<FieldInfo>();
			// Only fields declared on the component's own types are remapped here. An instance of
			// a nested serializable class is shared with the original, and any Object inside it
			// still points at the original, whereas Unity copies such instances and remaps inside
			// them.
			for (Type t = type; t != null && !(t.Namespace ?? "").StartsWith("UnityEngine"); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Type ft = f.FieldType;
					Type e = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : ft;
					if (typeof(Object).IsAssignableFrom(e)) r.Add(f);
				}
			}
			return gRefFields[type] = r;
		}
	}
}
