// Stand-in for the Unity engine (not available here): scene tree of GameObjects and Transforms,
// components and their lifecycle. Unity 4 API shapes, including the legacy members the game uses.
// Lenient scenes: Transform.Find makes a missing named child; GetComponent<T> on such an
// auto-made object adds a T. Destroyed objects compare equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed, m_dying;
		string m_name;
		public virtual string name { get { return m_name; } set { m_name = value; } }
		public override string ToString() { return name; }
		internal virtual Object CloneObject() { var o = (Object)MemberwiseClone(); o.m_dying = false; return o; }
		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = !Alive(a), bn = !Alive(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public static Object Instantiate(Object original) { return EngineHost.Clone(original); }
		public static void Destroy(Object obj) { EngineHost.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.m_keep = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (var c in EngineHost.Components(type, false)) return c;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_go;
		public GameObject gameObject { get { return m_go; } }
		public override string name { get { return m_go.name; } set { m_go.name = value; } }
		public Transform transform { get { return m_go.transform; } }
		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public bool active { get { return m_go.active; } set { m_go.active = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; EngineHost.Call(this, value ? "OnEnable" : "OnDisable"); }
		}
	}

	public class Coroutine { internal IEnumerator m_it; internal object m_wait; internal MonoBehaviour m_owner; internal bool m_done; internal int m_frame; internal float m_until; }

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
		public MonoBehaviour() { }
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
	}

	public sealed class GameObject : Object
	{
		internal bool m_self = true, m_auto, m_asset, m_keep;
		internal readonly List<Component> m_comps = new List<Component>();
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) : this(name, null, false) { }
		internal GameObject(string name, Transform parent, bool auto)
		{
			this.name = name; m_auto = auto;
			transform = new Transform { m_go = this };
			m_comps.Add(transform);
			if (parent != null) transform.SetParent(parent); else EngineHost.s_roots.Add(this);
		}

		public bool activeSelf { get { return m_self; } }
		public bool activeInHierarchy { get { return Alive(this) && m_self && !m_asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		// Legacy Unity 4 property: reads as activeInHierarchy, writes the object's own flag.
		public bool active { get { return activeInHierarchy; } set { m_self = value; } }
		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable runs here, unlike Unity, whose SetActive
		/// sends them to the object's enabled behaviours.
		/// </summary>
		public void SetActive(bool value) { m_self = value; }
		public void SetActiveRecursively(bool state)
		{
			m_self = state;
			foreach (var c in transform.m_children) c.gameObject.SetActiveRecursively(state);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t)
		{
			foreach (var c in m_comps) if (t.IsInstanceOfType(c) && Alive(c)) return c;
			return m_auto && !t.IsAbstract && typeof(Component).IsAssignableFrom(t) ? AddComponent(t) : null;
		}
		public T[] GetComponents<T>() { return m_comps.FindAll(c => c is T && Alive(c)).ConvertAll(c => (T)(object)c).ToArray(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in r.m_types) if (!m_comps.Exists(rt.IsInstanceOfType)) AddComponent(rt);
			var c = (Component)Activator.CreateInstance(t);
			c.m_go = this;
			m_comps.Add(c);
			EngineHost.Added(c);
			return c;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			EngineHost.Walk(this, includeInactive, g => { foreach (var c in g.m_comps) if (c is T t && Alive(c)) l.Add(t); });
			return l.ToArray();
		}
		// Calls the named method (any access level) on every MonoBehaviour of this object.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in m_comps.ToArray()) if (c is MonoBehaviour && Alive(c)) EngineHost.Call(c, methodName, value);
		}
	}

	public enum Space { World, Self }

	public sealed class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		/// <summary>
		/// Local position, rotation and scale are kept, so the world placement moves with the new
		/// parent, unlike Unity, whose parent setter and SetParent keep the world placement.
		/// </summary>
		public void SetParent(Transform p)
		{
			if (m_parent != null) m_parent.m_children.Remove(this); else EngineHost.s_roots.Remove(m_go);
			m_parent = p;
			if (p != null) p.m_children.Add(this); else EngineHost.s_roots.Add(m_go);
		}
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		public int GetChildCount() { return m_children.Count; }
		public Transform GetChild(int index) { return m_children[index]; }

		// Walks a '/' path over direct children (inactive ones too); a missing segment is made.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var n in path.Split('/'))
			{
				if (n.Length == 0) continue;
				var next = t.m_children.Find(c => c.m_go.name == n);
				// Unity's Find returns null at a missing child; here the walk goes on through a
				// new auto-made child, so Find never returns null.
				t = next ?? new GameObject(n, t, true).transform;
			}
			return t;
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Quaternion rotation { get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		/// <summary>
		/// Only this transform's own localScale is applied to p, not its parents' scales, unlike
		/// Unity, whose TransformPoint applies the scale of the whole chain.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(localScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			localRotation = relativeTo == Space.Self ? localRotation * q : Quaternion.Inverse(m_parent == null ? Quaternion.identity : m_parent.rotation) * q * rotation;
		}
		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
	}
}
