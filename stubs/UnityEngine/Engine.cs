// Plain stand-in for the Unity engine: the player loop (waking, Start, triggers, Update, coroutines, Invoke, LateUpdate, visibility, destroys, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal sealed class InvokeEntry { internal MonoBehaviour owner; internal string methodName; internal double due; internal int frame; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();
		static List<Component> pendingWake = new List<Component>();
		internal static bool building;
		internal static string pendingLevel;
		internal static int frame;
		internal static double time, realtime, levelTime;

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
			scenes.Clear(); prefabs.Clear(); pendingDestroy.Clear(); timedDestroy.Clear(); pendingWake.Clear();
			building = false; pendingLevel = null; frame = 0; time = realtime = levelTime = 0;
			Time.timeScale = 1f;
			Application.loadedLevelName = "";
		}

		internal static void Register(GameObject go) { if (!go.isPrefab) objects.Add(go); }

		internal static Type FindType(string name)
		{
			Type t = typeof(Engine).Assembly.GetType("UnityEngine." + name);
			if (t != null) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if ((t = a.GetType(name)) != null) return t;
			return null;
		}

		// ---- waking and activation ----
		internal static void WakeAll(List<Component> list)
		{
			if (building) pendingWake.AddRange(list);
			else foreach (Component c in list) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.awoken || c.destroyed || c.gameObject.isPrefab || !c.gameObject.isActive) return;
			c.awoken = true;
			if (!(c is MonoBehaviour mb)) return;
			// Start is queued in the order behaviours are awoken, as in Unity.
			behaviours.Add(mb);
			Call(c, "Awake", null);
			if (!c.destroyed && mb.enabled && c.gameObject.isActive) Call(c, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour mb)) continue;
				if (active && !c.awoken) { if (!(building && pendingWake.Contains(c))) Wake(c); }
				else if (c.awoken && mb.enabled) Call(c, active ? "OnEnable" : "OnDisable", null);
				if (!active) StopCoroutines(mb);
			}
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		/// <summary>Calls a method by name; false when the component has none.</summary>
		internal static bool Call(Component c, string name, object value)
		{
			bool found;
			Invoke(c, name, value, out found);
			return found;
		}
		internal static object Invoke(Component c, string name, object value)
		{
			bool found;
			return Invoke(c, name, value, out found);
		}

		static object Invoke(Component c, string name, object value, out bool found)
		{
			found = false;
			MethodInfo zero = null, one = null;
			object[] oneArgs = null;
			foreach (MethodInfo m in Methods(c.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (zero == null) zero = m; continue; }
				object arg = one == null ? Convert(value, ps[0]) : DBNull.Value;
				if (arg != DBNull.Value) { one = m; oneArgs = new[] { arg }; }
			}
			MethodInfo pick = value != null ? one ?? zero : zero ?? one;
			object[] args = pick == one ? oneArgs : null;
			if (pick == null) return null;
			found = true;
			try { return pick.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
			return null;
		}

		static object Convert(object value, ParameterInfo p)
		{
			Type t = p.ParameterType;
			if (value == null) return p.HasDefaultValue ? p.DefaultValue : t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(value)) return value;
			if (value is IConvertible && t.IsPrimitive) { try { return System.Convert.ChangeType(value, t); } catch (Exception) { } }
			return DBNull.Value;
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
			if (!owner.gameObject.isActive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = frame;
			co.waitFor = null;
			co.waitUntil = 0;
			bool more = false;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e.ToString()); }
			if (!more) { co.done = true; return; }
			object y = co.routine.Current;
			if (y is WaitForSeconds w) co.waitUntil = time + w.seconds;
			else co.waitFor = y as Coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
		{
			invokes.Add(new InvokeEntry { owner = owner, methodName = name, due = time + delay, frame = frame });
		}

		// ---- destroying ----
		internal static void QueueDestroy(Object o, float t)
		{
			if (t <= 0f) pendingDestroy.Add(o);
			else timedDestroy.Add(new KeyValuePair<Object, double>(o, time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					if (g.isActive)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour mb && c.awoken && mb.enabled && !c.destroyed) Call(c, "OnDisable", null);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && c.awoken && !c.destroyed) Call(c, "OnDestroy", null);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				go.transform.SetParentRaw(null);
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				if (c is MonoBehaviour mb && c.awoken)
				{
					if (mb.enabled && c.gameObject.isActive) Call(c, "OnDisable", null);
					Call(c, "OnDestroy", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform t in go.transform.children.ToArray()) Collect(t.gameObject, tree);
		}

		static void Sweep()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		// ---- scenes ----
		internal static void Build(Action build)
		{
			building = true;
			try { build(); }
			finally { building = false; }
			List<Component> wake = pendingWake;
			pendingWake = new List<Component>();
			foreach (Component c in wake) Wake(c);
		}

		internal static void LoadLevelNow(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Sweep();
			Application.loadedLevelName = name;
			levelTime = 0;
			Build(build);
			int index = new List<string>(scenes.Keys).IndexOf(name);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && Runs(b)) Invoke(b, "OnLevelWasLoaded", index);
		}

		// ---- the frame ----
		internal static void Step()
		{
			frame++;
			double dt = EngineHost.FrameTime * Time.timeScale;
			time += dt;
			levelTime += dt;
			realtime += EngineHost.FrameTime;
			Input.BeginFrame();

			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.started || !b.awoken || !Runs(b)) continue;
				b.started = true;
				if (Invoke(b, "Start", null) is IEnumerator routine && !b.destroyed) StartCoroutine(b, routine, null);
			}
			// This stub runs exactly one physics step per frame while time runs, unlike Unity,
			// which runs as many fixed-timestep steps as the frame's time covers, whether that is
			// none or several.
			if (Time.timeScale > 0f) Physics.Step();
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && Runs(b)) Call(b, "Update", null);

			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.isActive || co.lastFrame >= frame) continue;
				if (co.waitFor != null && !co.waitFor.done) continue;
				if (time + 1e-5 < co.waitUntil) continue;
				Advance(co);
			}
			foreach (InvokeEntry inv in invokes.ToArray())
			{
				if (inv.owner.destroyed || inv.frame >= frame || time + 1e-5 < inv.due || !invokes.Remove(inv)) continue;
				Call(inv.owner, inv.methodName, null);
			}
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && Runs(b)) Call(b, "LateUpdate", null);

			UpdateVisibility();

			foreach (KeyValuePair<Object, double> kv in timedDestroy.ToArray())
				if (time + 1e-5 >= kv.Value) { timedDestroy.Remove(kv); pendingDestroy.Add(kv.Key); }
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			Sweep();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
			}
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.isActive; }

		static void UpdateVisibility()
		{
			// In this stub only Camera.main decides visibility, unlike Unity, where a renderer
			// counts as visible while any camera sees it, the editor's scene view included.
			Camera cam = Camera.main;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Renderer r)) continue;
					bool visible = cam != null && r.enabled && go.isActive && cam.Sees(r.bounds);
					if (visible == r.visible) continue;
					r.visible = visible;
					go.Deliver(visible ? "OnBecameVisible" : "OnBecameInvisible", null);
				}
			}
		}
	}
}
