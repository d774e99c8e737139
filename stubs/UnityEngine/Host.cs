// Stand-in for Unity's engine (UnityEngine): the host's own part, which is not Unity's. It keeps
// the scene, registers and loads scenes built in code, keeps prefabs out of the ticked scene, takes
// input and steps one frame: Start, Update, physics, LateUpdate, then destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<GameObject> doomed = new List<GameObject>();
		static int building;
		internal static string next_scene;
		internal static bool mouse_down;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		/// <summary>The scene loaded last, and the address Application.OpenURL was given last.</summary>
		public static string scene, opened_url;

		public static void register_scene(string name, Action build) => scenes[name] = build;

		/// <summary>Unloads the scene and builds the named one; its objects then wake as a scene file's would.</summary>
		public static void load_scene(string name)
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && g.activeInHierarchy) activation(g, false);
			foreach (GameObject g in objects) kill(g, false);
			objects.Clear();
			components.Clear();
			doomed.Clear();
			next_scene = null;
			scene = name;
			building++;
			try { scenes[name](); } finally { building--; }
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && g.self_active) activation(g, true);
		}

		/// <summary>Takes the object and all under it out of the scene: it is never ticked or found.</summary>
		public static void prefab(GameObject root)
		{
			root.prefab = true;
			objects.Remove(root);
			foreach (Component c in root.components) components.Remove(c);
			foreach (Transform t in root.transform) prefab(t.gameObject);
		}

		/// <summary>A tap (mouse button 0) during the next frame.</summary>
		public static void press() => mouse_down = true;
		public static void key(KeyCode k) => keys.Add(k);
		public static void tilt(Vector3 acceleration) => Input.acceleration = acceleration;

		/// <summary>Fresh time, input and saved preferences, for a new run in the same process.</summary>
		public static void reset()
		{
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Time.maximumDeltaTime = 1f / 3f;
			PlayerPrefs.values.Clear();
			opened_url = null;
			mouse_down = false;
			keys.Clear();
			Input.acceleration = new Vector3();
		}

		public static void step(float dt)
		{
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			Time.deltaTime = Mathf.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
			Time.time += Time.deltaTime;
			var list = new List<MonoBehaviour>();
			foreach (Component c in components) if (c is MonoBehaviour m) list.Add(m);
			foreach (MonoBehaviour m in list) if (live(m) && !m.started) { m.started = true; call(m, "Start"); }
			foreach (MonoBehaviour m in list) if (live(m) && m.started) call(m, "Update");
			// Unlike Unity, where physics runs before Update in fixed steps, bodies move here once
			// per frame after Update with the frame's deltaTime. Nothing collides, so a body
			// passes through every collider.
			foreach (Component c in components.ToArray())
				if (c is Rigidbody rb && !rb.isKinematic && !rb.destroyed && rb.gameObject.activeInHierarchy)
				{
					rb.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
					rb.transform.position += rb.velocity * Time.deltaTime;
					if (rb.angularVelocity.magnitude > 0) rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * Time.deltaTime * Mathf.Rad2Deg) * rb.transform.rotation;
				}
			foreach (MonoBehaviour m in list) if (live(m) && m.started) call(m, "LateUpdate");
			foreach (GameObject g in doomed.ToArray())
				if (!g.destroyed)
				{
					if (g.activeInHierarchy) activation(g, false);
					g.transform.parent = null;
					kill(g, true);
				}
			doomed.Clear();
			mouse_down = false;
			keys.Clear();
			if (next_scene != null) load_scene(next_scene);
		}

		static bool live(MonoBehaviour m) => !m.destroyed && m.enabled && m.go.activeInHierarchy;

		/// <summary>
		/// No OnDestroy is called on the scripts of a killed object, here or on scene unload,
		/// unlike Unity, which calls it on scripts that had been active.
		/// </summary>
		static void kill(GameObject g, bool unlist)
		{
			g.destroyed = true;
			foreach (Component c in g.components) { c.destroyed = true; if (unlist) components.Remove(c); }
			if (unlist) objects.Remove(g);
			foreach (Transform t in g.transform) kill(t.gameObject, unlist);
		}

		internal static void destroy(Object o)
		{
			// A destroyed component is removed at once in this stub, while Unity waits until after
			// the current Update loop. Only a GameObject is queued, and it is removed at the end
			// of step.
			if (o is GameObject g) doomed.Add(g);
			else if (o is Component c) { c.destroyed = true; c.go.components.Remove(c); components.Remove(c); }
		}

		internal static void attach(GameObject g, Component c, bool is_transform)
		{
			c.go = g;
			g.components.Add(c);
			if (g.prefab) return;
			components.Add(c);
			if (!is_transform && c is MonoBehaviour m && building == 0 && g.activeInHierarchy)
			{
				m.awoken = true;
				call(m, "Awake");
				if (m.enabled) call(m, "OnEnable");
			}
		}

		/// <summary>Awake (first time) and OnEnable, or OnDisable, down the part of the hierarchy that changed.</summary>
		internal static void activation(GameObject g, bool now)
		{
			if (g.prefab || building > 0 || g.destroyed) return;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour m) || m.destroyed || g.activeInHierarchy != now) continue;
				if (now)
				{
					if (!m.awoken) { m.awoken = true; call(m, "Awake"); }
					if (m.enabled && g.activeInHierarchy) call(m, "OnEnable");
				}
				else if (m.awoken && m.enabled) call(m, "OnDisable");
			}
			foreach (Transform t in g.transform) if (t.gameObject.self_active) activation(t.gameObject, now);
		}

		internal static void enabled_changed(MonoBehaviour m)
		{
			if (!m.go.prefab && building == 0 && m.awoken && m.go.activeInHierarchy) call(m, m.enabled ? "OnEnable" : "OnDisable");
		}

		/// <summary>Calls a message method, private ones too, when the script has it.</summary>
		internal static void call(MonoBehaviour m, string method)
		{
			Type type = m.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo info))
			{
				for (Type t = type; t != null && info == null; t = t.BaseType)
					info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, method)] = info;
			}
			if (info == null) return;
			// A Start or other message written to return IEnumerator is only called here, so its
			// body never runs, unlike Unity, which starts it as a coroutine.
			try { info.Invoke(m, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		/// <summary>
		/// Copies the whole hierarchy and each component's serialized fields (public ones of the
		/// game's scripts, the engine's own state), pointing every reference that led inside the
		/// original at the copy.
		/// </summary>
		internal static GameObject instantiate(GameObject original, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone;
			building++;
			try
			{
				clone = copy_tree(original, map);
				foreach (var pair in map) if (pair.Key is Component c && !(c is Transform)) copy_fields(c, pair.Value, map);
			}
			finally { building--; }
			clone.name = original.name + "(Clone)";
			if (position.HasValue) { clone.transform.localPosition = position.Value; clone.transform.localRotation = rotation.Value; }
			if (clone.activeInHierarchy) activation(clone, true);
			return clone;
		}

		static GameObject copy_tree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, self_active = src.self_active };
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				attach(g, n, false);
				map[c] = n;
			}
			foreach (Transform t in src.transform)
			{
				Transform k = copy_tree(t.gameObject, map).transform;
				k._parent = g.transform;
				g.transform.children.Add(k);
			}
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			return g;
		}

		static void copy_fields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || (!f.IsPublic && t.Assembly != typeof(Host).Assembly) || !serialized(f.FieldType)) continue;
					f.SetValue(dst, copy(f.GetValue(src), map));
				}
		}

		static bool serialized(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && serialized(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && serialized(t.GetGenericArguments()[0]);
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.IsValueType || (t.Attributes & TypeAttributes.Serializable) != 0;
		}

		static object copy(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(copy(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l)
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object e in l) n.Add(copy(e, map));
				return n;
			}
			object d = Activator.CreateInstance(t, true);
			copy_fields(v, d, map);
			return d;
		}
	}
}
