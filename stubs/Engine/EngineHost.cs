// Stand-in for the Unity engine's player loop (not available here). A host or a test drives it:
//   Application.onLoadScene = name => { ...build that scene's root objects... };
//   Application.LoadLevel("garage");      // builds the first scene
//   EngineHost.Step();   // one frame of 1/30 s
//   EngineHost.Step(() => go.SendMessage("OnClick"));  // input delivered at the start of a frame
//   EngineHost.Roots / Components(type, includeInactive) / Find(name, includeInactive) / Path(t)
//   EngineHost.PressKey(k), SubmitKeyboard(text): Input and TouchScreenKeyboard as a player sees them
//   Exceptions thrown by game callbacks are logged and swallowed, as Unity does.
// Frame order: Start, SDK answers, input, Start (of what input added), FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end-of-frame
// coroutines, deferred Destroy, deferred LoadLevel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float kStep = 1f / 30f;
		public static bool quit;
		internal static readonly List<GameObject> s_roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_routines = new List<Coroutine>();
		static readonly List<Object> s_doomed = new List<Object>();
		static readonly List<Action> s_later = new List<Action>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> s_methods = new Dictionary<(Type, string, Type), MethodInfo>();
		static bool s_inFrame;
		static string s_level;
		static float s_fixed;

		public static GameObject[] Roots { get { return s_roots.ToArray(); } }

		public static void Step(Action input = null)
		{
			s_inFrame = true;
			// Every frame advances game time and real time by exactly 1/30 s, with game time
			// scaled by timeScale. Unity measures the wall clock instead, so here
			// realtimeSinceStartup always equals frameCount times 1/30 s.
			Time.frameCount++; Time.time += kStep * Time.timeScale; Time.realtimeSinceStartup += kStep;
			Input.s_down = Input.s_next; Input.s_next = new HashSet<KeyCode>();
			Starts();
			var later = s_later.ToArray(); s_later.Clear();
			foreach (var a in later) Run(a);
			Run(input);
			Starts();
			while (s_fixed + kStep <= Time.time + 1e-4f) { s_fixed += kStep; Each("FixedUpdate"); }
			Each("Update");
			Tick(false);
			Each("LateUpdate");
			// OnGUI runs once per frame here. Unity calls it at least twice per frame, for the
			// layout and repaint events, and again for each input event.
			Each("OnGUI");
			Tick(true);
			s_inFrame = false;
			Flush();
			if (s_level != null) { var l = s_level; s_level = null; Load(l); }
		}

		static void Starts() { foreach (var m in Running()) if (!m.m_started) { m.m_started = true; Call(m, "Start"); } }
		static void Run(Action a) { try { a?.Invoke(); } catch (Exception e) { LogException(e); } }
		// Runs a at the start of the next frame (SDK answers arrive so).
		internal static void NextFrame(Action a) { s_later.Add(a); }

		static List<MonoBehaviour> Running() { return s_behaviours.FindAll(m => !m.m_dying && m.enabled && m.gameObject.activeInHierarchy); }
		static void Each(string msg) { foreach (var m in Running()) if (m.m_started) Call(m, msg); }

		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour m)) return;
			s_behaviours.Add(m);
			// Awake and OnEnable run at once, even when the GameObject is inactive. Unity waits
			// until the object becomes active in the hierarchy.
			Call(m, "Awake");
			if (m.enabled) Call(m, "OnEnable");
		}

		// Calls a method by name whatever its access level, with no argument or with arg.
		internal static void Call(Object target, string name, object arg = null)
		{
			var t = target.GetType();
			var key = (t, name, arg?.GetType());
			if (!s_methods.TryGetValue(key, out var mi))
			{
				for (var b = t; mi == null && b != typeof(Object); b = b.BaseType)
					foreach (var m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name) continue;
						var p = m.GetParameters();
						if (p.Length == 1 && arg != null && p[0].ParameterType.IsInstanceOfType(arg)) { mi = m; break; }
						if (p.Length == 0 && mi == null) mi = m;
					}
				s_methods[key] = mi;
			}
			if (mi == null) return;
			try
			{
				var r = mi.Invoke(target, mi.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		static void LogException(Exception e) { Console.Error.WriteLine(e); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			var r = new Coroutine { m_it = it, m_owner = owner };
			s_routines.Add(r);
			Resume(r);
			return r;
		}

		internal static void StopCoroutines(MonoBehaviour owner) { s_routines.RemoveAll(r => r.m_owner == (object)owner); }

		static void Resume(Coroutine r)
		{
			bool more;
			try { more = r.m_it.MoveNext(); } catch (Exception e) { LogException(e); more = false; }
			if (!more) { r.m_done = true; s_routines.Remove(r); return; }
			r.m_wait = r.m_it.Current; r.m_frame = Time.frameCount;
			if (r.m_wait is WaitForSeconds w) r.m_until = Time.time + w.m_seconds;
			if (r.m_wait is IEnumerator nested) r.m_wait = StartCoroutine(r.m_owner, nested);
		}

		// Resumes the coroutines whose wait is over; a coroutine stops with its object.
		static void Tick(bool endOfFrame)
		{
			foreach (var r in s_routines.ToArray())
			{
				if (!Object.Alive(r.m_owner) || !r.m_owner.gameObject.activeInHierarchy) { s_routines.Remove(r); continue; }
				bool ready = r.m_wait is WaitForEndOfFrame ? endOfFrame
					: r.m_wait is Coroutine c ? c.m_done
					: !endOfFrame && Time.frameCount > r.m_frame && (!(r.m_wait is WaitForSeconds) || Time.time + 1e-4f >= r.m_until);
				if (ready && s_routines.Contains(r)) Resume(r);
			}
		}

		internal static void Destroy(Object o)
		{
			if (!Object.Alive(o)) return;
			o.m_dying = true;
			if (o is GameObject g) foreach (var c in g.m_comps) c.m_dying = true;
			s_doomed.Add(o);
		}

		static void Flush()
		{
			var d = s_doomed.ToArray(); s_doomed.Clear();
			foreach (var o in d) DestroyNow(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is GameObject g)
			{
				foreach (var ch in g.transform.m_children.ToArray()) DestroyNow(ch.gameObject);
				foreach (var c in g.m_comps.ToArray()) if (!(c is Transform)) DestroyNow(c);
				g.transform.SetParent(null); s_roots.Remove(g);
				g.transform.m_destroyed = true;
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				// Only OnDestroy is sent here. Unity first sends OnDisable to an enabled behaviour
				// on an active object.
				if (c is MonoBehaviour m) { Call(m, "OnDestroy"); s_behaviours.Remove(m); StopCoroutines(m); }
				c.gameObject.m_comps.Remove(c);
			}
			o.m_destroyed = o.m_dying = true;
		}

		internal static void LoadLevel(string name)
		{
			if (s_inFrame) s_level = name; else Load(name);
		}

		static void Load(string name)
		{
			foreach (var g in s_roots.ToArray()) if (!g.m_keep) DestroyNow(g);
			Application.loadedLevelName = name;
			try { Application.onLoadScene?.Invoke(name); } catch (Exception e) { LogException(e); }
		}

		// Instantiate: copies children, components and their public/[SerializeField] fields; references
		// into the copied hierarchy are pointed at the copies, as Unity does.
		internal static Object Clone(Object o)
		{
			if (o is Component k) return ((GameObject)Clone(k.gameObject)).m_comps[k.gameObject.m_comps.IndexOf(k)];
			if (!(o is GameObject g)) return o.CloneObject();
			var map = new Dictionary<Object, Object>();
			var n = Copy(g, null, map);
			foreach (var p in map)
				if (p.Key is Component src && !(src is Transform))
				{
					if (src is Behaviour sb) ((Behaviour)p.Value).m_enabled = sb.m_enabled;
					for (var t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
								f.SetValue(p.Value, Remap(f.GetValue(src), map));
				}
			foreach (var p in map) if (p.Value is Component c && !(c is Transform)) Added(c);
			return n;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object ov) return map.TryGetValue(ov, out var nv) ? nv : v;
			if (!(v is Object[] a)) return v;
			var b = (Object[])a.Clone();
			for (int i = 0; i < b.Length; i++) b[i] = (Object)Remap(b[i], map);
			return b;
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			var n = new GameObject(parent == null ? g.name + "(Clone)" : g.name, parent, g.m_auto) { m_self = g.m_self };
			var t = n.transform;
			t.localPosition = g.transform.localPosition; t.localRotation = g.transform.localRotation; t.localScale = g.transform.localScale;
			map[g] = n; map[g.transform] = t;
			foreach (var c in g.m_comps)
				if (!(c is Transform) && Object.Alive(c))
				{
					var nc = (Component)Activator.CreateInstance(c.GetType());
					nc.m_go = n; n.m_comps.Add(nc); map[c] = nc;
				}
			foreach (var ch in g.transform.m_children.ToArray()) Copy(ch.gameObject, t, map);
			return n;
		}

		internal static void Walk(GameObject g, bool inactive, Action<GameObject> f)
		{
			if (!inactive && !g.activeInHierarchy) return;
			f(g);
			foreach (var c in g.transform.m_children.ToArray()) Walk(c.gameObject, inactive, f);
		}

		public static List<Component> Components(Type type, bool includeInactive)
		{
			var l = new List<Component>();
			foreach (var r in Roots) Walk(r, includeInactive, g => l.AddRange(g.m_comps.FindAll(c => type.IsInstanceOfType(c) && !c.m_dying)));
			return l;
		}

		// The first object named name, depth first over all roots.
		public static GameObject Find(string name, bool includeInactive)
		{
			GameObject hit = null;
			foreach (var r in Roots) Walk(r, includeInactive, g => { if (hit == null && g.name == name && !g.m_dying) hit = g; });
			return hit;
		}

		public static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

		public static void PressKey(KeyCode key) { Input.s_next.Add(key); }

		// Answers an open on-screen keyboard: its text becomes text and it closes. False if none is open.
		public static bool SubmitKeyboard(string text)
		{
			var k = TouchScreenKeyboard.s_open;
			if (k == null || !k.active) return false;
			k.text = text; k.done = true; k.active = false;
			return true;
		}
	}
}
