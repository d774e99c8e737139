// Stand-in for Unity's engine (UnityEngine): time, screen, application, input, saved preferences,
// the log, physics, rendering, particles, audio and curves, as far as the game's scripts call them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Scaled by timeScale and capped by maximumDeltaTime.</summary>
		public static float deltaTime, time, unscaledDeltaTime, unscaledTime;
		public static float timeScale = 1, maximumDeltaTime = 1f / 3f;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1920 by 1080 in this stub, where Unity reports the real
		/// display.
		/// </summary>
		public static int width = 1920, height = 1080;
	}

	public enum LogType { Log }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static int targetFrameRate;

		/// <summary>The scene switches at the end of the frame, through the host's scene builders.</summary>
		public static void LoadLevel(string name) => Host.next_scene = name;
		public static void OpenURL(string url) => Host.opened_url = url;
		internal static void log(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);
	}

	public static class Debug
	{
		public static void Log(object message) => Application.log(message?.ToString(), LogType.Log);
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int fallback = 0) => values.TryGetValue(key, out object v) && v is int i ? i : fallback;
		public static void SetInt(string key, int value) => values[key] = value;
		/// <summary>
		/// Save does nothing in this stub: values live only in memory until Host.reset clears them,
		/// whereas Unity writes them to disk.
		/// </summary>
		public static void Save() { }
	}

	public enum KeyCode { Backspace, LeftControl }

	/// <summary>Set by the host for each frame.</summary>
	public static class Input
	{
		public static Vector3 acceleration { get; internal set; }
		public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && Host.mouse_down;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	public static class Physics
	{
		/// <summary>Against the enabled colliders of active objects, each the box of its transform.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			// Each collider is tested as the axis-aligned box of its transform's position and
			// lossy scale, ignoring rotation and mesh shape. An origin inside a box gives a hit at
			// distance zero. Unity instead tests the real collider shape and does not report
			// colliders that contain the origin.
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Component c in Host.components)
			{
				if (!(c is Collider col) || !col.enabled || c.destroyed || !c.gameObject.activeInHierarchy) continue;
				Vector3 centre = c.transform.position, s = c.transform.lossyScale;
				float near = 0, far = best;
				if (!slab(origin.x, d.x, centre.x, Math.Abs(s.x) / 2, ref near, ref far) ||
					!slab(origin.y, d.y, centre.y, Math.Abs(s.y) / 2, ref near, ref far) ||
					!slab(origin.z, d.z, centre.z, Math.Abs(s.z) / 2, ref near, ref far)) continue;
				best = near;
				hit = new RaycastHit { point = origin + d * near, transform = c.transform };
			}
			return hit.transform != null;
		}

		static bool slab(float o, float d, float centre, float half, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-6f) return o >= centre - half && o <= centre + half;
			float a = (centre - half - o) / d, b = (centre + half - o) / d;
			if (a > b) (a, b) = (b, a);
			near = Math.Max(near, a);
			far = Math.Min(far, b);
			return near <= far;
		}
	}

	/// <summary>A body that is not kinematic falls under gravity in the host's frame.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity, angularVelocity;
	}

	public class Collider : Component { public bool enabled = true; }
	public class MeshCollider : Collider { }
	public class BoxCollider : Collider { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}
		public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : new Color(0, 0, 0, 0);
		public void SetColor(string property, Color c) => colors[property] = c;
		public Vector4 GetVector(string property) => vectors.TryGetValue(property, out Vector4 v) ? v : new Vector4();
		public void SetVector(string property, Vector4 v) => vectors[property] = v;
		public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out Vector2 v) ? v : new Vector2();
		public void SetTextureOffset(string property, Vector2 v) => offsets[property] = v;
		public void SetTextureScale(string property, Vector2 v) => scales[property] = v;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;
		[NonSerialized] bool owned;
		/// <summary>The renderer's own instance: a copy of the one it was given, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!owned) { _material = _material != null ? new Material(_material) : new Material(); owned = true; }
				return _material;
			}
			set { _material = value; owned = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public void Clear() { } }

	public class Camera : Behaviour { public float aspect = 1; }

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float emissionRate;
		public bool enableEmission = true;
		/// <summary>Particles emitted by Emit since the last Clear.</summary>
		public int emitted;
		public void Emit(int count) => emitted += count;
		public void Clear() => emitted = 0;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Remembers what it played.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public AudioClip clip;
		public bool loop;
		[NonSerialized] public List<AudioClip> played = new List<AudioClip>();
		public void Play() => played.Add(clip);
		/// <summary>
		/// volume_scale is ignored in this stub, while Unity scales the shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip shot, float volume_scale = 1) => played.Add(shot);
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>Linear between keys, held at the ends.</summary>
		public float Evaluate(float t)
		{
			// Unity interpolates with each key's tangents, so a curve that is not a straight line
			// between keys gives other values there.
			if (keys == null || keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
			return keys[keys.Length - 1].value;
		}
	}
}
