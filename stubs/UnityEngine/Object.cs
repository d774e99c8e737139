// Stand-in for Unity's engine (UnityEngine): objects, components and transforms, with Unity's
// life cycle where the game's scripts rely on it (see Host.cs for the frame loop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string _name = "";
		public virtual string name { get => _name; set => _name = value; }

		/// <summary>False when null or destroyed.</summary>
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public static void Destroy(Object o) => Host.destroy(o);
		/// <summary>
		/// Only a GameObject can be copied in this stub: passing a component fails the cast, while
		/// Unity's Instantiate also takes a component and returns its copy.
		/// </summary>
		public static Object Instantiate(Object original) => Host.instantiate((GameObject)original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.instantiate((GameObject)original, position, rotation);

		/// <summary>Components of active scene objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			var found = new List<T>();
			foreach (Component c in Host.components)
				if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy) found.Add(t);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self_active = true, prefab;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Host.attach(this, transform, true);
			Host.objects.Add(this);
		}

		/// <summary>Get: the object's own state. Set: SetActive.</summary>
		public bool active { get => self_active; set => SetActive(value); }
		public bool activeInHierarchy => self_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (self_active == value) return;
			bool was = activeInHierarchy;
			self_active = value;
			if (was != activeInHierarchy) Host.activation(this, value);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			Host.attach(this, c, false);
			return c;
		}

		/// <summary>Base types match: Renderer finds a MeshRenderer.</summary>
		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			var found = new List<T>();
			foreach (Component c in components) if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			// A tag that no object has gives an empty array in this stub, even one never defined,
			// whereas Unity throws for an undefined tag.
			foreach (GameObject g in Host.objects) if (g.tag == tag && !g.destroyed && g.activeInHierarchy) found.Add(g);
			return found.ToArray();
		}

		/// <summary>Calls the method on every script of the object that has it.</summary>
		public void SendMessage(string method)
		{
			// When no script has the method, this stub does nothing, while Unity's SendMessage by
			// default logs an error that no receiver was found.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m) Host.call(m, method);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		/// <summary>Setting it calls OnEnable or OnDisable on a live script.</summary>
		public bool enabled
		{
			get => _enabled;
			set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour m) Host.enabled_changed(m); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => _parent != null ? _parent.to_world(localPosition) : localPosition;
			set => localPosition = _parent != null ? _parent.to_local(value) : value;
		}
		public Quaternion rotation
		{
			get => _parent != null ? _parent.rotation * localRotation : localRotation;
			set => localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value;
		}
		public Vector3 lossyScale => _parent != null ? Vector3.Scale(_parent.lossyScale, localScale) : localScale;

		/// <summary>Setting it keeps the world pose.</summary>
		public Transform parent
		{
			get => _parent;
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				localScale = value != null ? divide(s, value.lossyScale) : s;
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		Vector3 to_world(Vector3 p)
		{
			Vector3 w = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _parent != null ? _parent.to_world(w) : w;
		}
		Vector3 to_local(Vector3 w)
		{
			if (_parent != null) w = _parent.to_local(w);
			return divide(Quaternion.Inverse(localRotation) * (w - localPosition), localScale);
		}
		static Vector3 divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	}
}
