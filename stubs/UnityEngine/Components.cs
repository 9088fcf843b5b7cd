// Host stand-in: plain replacements of Unity's built-in components and assets (renderers, sprites,
// animator, audio, camera, colliders and raycasts, canvas group, Android bridge, WWW), written from
// the game's calls. Nothing is drawn or played: each keeps the state the scripts read back. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	/// <summary>A blank placeholder for missing art.</summary>
	public class Sprite : Object
	{
		public Bounds bounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public Rect rect { get { return new Rect(0, 0, 100, 100); } }
		public Texture2D texture { get { return new Texture2D(100, 100) { name = name }; } }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		/// <summary>World box of a unit quad scaled by the transform.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, size)); } }
		protected virtual Vector3 size { get { return Vector3.one; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float length;
		public bool IsName (string name) { return state == name || (state != null && state.EndsWith("." + name)); }
	}

	/// <summary>Keeps parameters and the current state; the host moves it between states with Play.</summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		private readonly HashSet<string> triggers = new HashSet<string>();
		private string mState = "";
		public float speed = 1f;

		private readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();

		/// <summary>Host: a StateMachineBehaviour on one state, told by Play when the state is entered and left.</summary>
		public void AddBehaviour (string stateName, StateMachineBehaviour behaviour)
		{
			if (!behaviours.ContainsKey(stateName)) behaviours[stateName] = new List<StateMachineBehaviour>();
			behaviours[stateName].Add(behaviour);
		}

		private IEnumerable<StateMachineBehaviour> StateBehaviours (string stateName)
		{
			return behaviours.TryGetValue(stateName, out List<StateMachineBehaviour> list) ? list.ToList() : new List<StateMachineBehaviour>();
		}

		public void SetBool (string name, bool value) { parameters[name] = value; }
		public void SetInteger (string name, int value) { parameters[name] = value; }
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public void SetTrigger (string name) { triggers.Add(name); }
		public void ResetTrigger (string name) { triggers.Remove(name); }
		public bool GetBool (string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
		public int GetInteger (string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
		public float GetFloat (string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
		public bool IsTriggerSet (string name) { return triggers.Contains(name); }

		public void Play (string stateName) { Play(stateName, 0); }

		public void Play (string stateName, int layer)
		{
			var info = GetCurrentAnimatorStateInfo(0);
			foreach (StateMachineBehaviour b in StateBehaviours(mState)) b.OnStateExit(this, info, layer);
			mState = stateName;
			triggers.Clear();
			info = GetCurrentAnimatorStateInfo(0);
			foreach (StateMachineBehaviour b in StateBehaviours(mState)) b.OnStateEnter(this, info, layer);
		}

		public void StopPlayback () { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) { return new AnimatorStateInfo { state = mState, length = 1f }; }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter (Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit (Animator animator, int stateMachinePathHash) { }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T> () where T : ScriptableObject { return Activator.CreateInstance<T>(); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint (float distance) { return origin + direction * distance; }
	}

	/// <summary>Looks down +z. Screen pixels map onto the view by orthographicSize, or by the field of view at a distance.</summary>
	public class Camera : Behaviour
	{
		private static readonly List<Camera> all = new List<Camera>();
		[NonSerialized] private Vector3 lastPosition;
		[NonSerialized] private bool hasLastPosition;
		[NonSerialized] private Vector3 mVelocity;
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		public Camera () { all.Add(this); }

		internal static void ResetAll () { all.Clear(); }

		public static Camera main
		{
			get { return all.FirstOrDefault(c => c && c.isActiveAndEnabled && c.gameObject.tag == "MainCamera"); }
		}

		/// <summary>Movement over the last frame, per second.</summary>
		public Vector3 velocity { get { return mVelocity; } }

		internal static void EndFrame ()
		{
			foreach (Camera c in all.Where(c => c).ToList())
			{
				Vector3 p = c.transform.position;
				c.mVelocity = c.hasLastPosition ? (p - c.lastPosition) / Time.deltaTime : Vector3.zero;
				c.lastPosition = p;
				c.hasLastPosition = true;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		private float HalfHeight (float distance)
		{
			return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float half = HalfHeight(p.z);
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.height * 2f - aspect) * half, c.y + (p.y / Screen.height * 2f - 1f) * half, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			float distance = p.z - c.z;
			float half = HalfHeight(distance);
			return new Vector3(((p.x - c.x) / half + aspect) * Screen.height / 2f, ((p.y - c.y) / half + 1f) * Screen.height / 2f, distance);
		}

		public Vector3 ScreenToViewportPoint (Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }

		public Ray ScreenPointToRay (Vector3 p)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward);
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1f)) - transform.position);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>Distance along the ray to this axis-aligned box, or -1; as in Unity, a ray that starts
		/// inside the box does not hit it.</summary>
		internal float Hit (Ray ray)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(scale, center);
			Vector3 half = Vector3.Scale(scale, size) * 0.5f;
			float tMin = float.MinValue, tMax = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - Math.Abs(half.x), c.y - Math.Abs(half.y), c.z - Math.Abs(half.z) };
			float[] hi = { c.x + Math.Abs(half.x), c.y + Math.Abs(half.y), c.z + Math.Abs(half.z) };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return -1f;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax) return -1f;
			}
			return tMin >= 0f ? tMin : -1f;
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = Vector2.one;

		internal bool Contains (Vector2 p)
		{
			Vector3 scale = transform.lossyScale;
			Vector2 c = (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
			return Math.Abs(p.x - c.x) <= Math.Abs(size.x * scale.x) / 2f && Math.Abs(p.y - c.y) <= Math.Abs(size.y * scale.y) / 2f;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Vector2 point { get; internal set; }
		public static implicit operator bool (RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int (LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask (int value) { return new LayerMask { value = value }; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast (Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }

		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, DefaultRaycastLayers); }

		/// <summary>The nearest active box collider that the ray crosses within reach.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				float t = box.Hit(ray);
				if (t >= 0f && t <= maxDistance && t < best)
				{
					best = t;
					hit = new RaycastHit { collider = box, distance = t, point = ray.GetPoint(t) };
				}
			}
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		/// <summary>The first active 2D box that holds the origin (the rays the game casts are taps).</summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, Physics.DefaultRaycastLayers); }

		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
			{
				if ((layerMask & (1 << box.gameObject.layer)) != 0 && box.Contains(origin)) return new RaycastHit2D { collider = box, point = origin };
			}
			return new RaycastHit2D();
		}
	}

	public class Rigidbody : Component { }

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Collision (Collider collider) { this.collider = collider; }
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class CanvasRenderer : Component
	{
		public float alpha = 1f;
		public void SetAlpha (float alpha) { this.alpha = alpha; }
	}

	/// <summary>The Android bridge: there is no Java here. Fields and calls answer from values the host
	/// sets by member name; a Java object asked for is another such bridge object.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public AndroidJavaObject (string className, params object[] args) { }
		public T Call<T> (string methodName, params object[] args) { return Answer<T>(methodName); }
		public void Call (string methodName, params object[] args) { }
		public T Get<T> (string fieldName) { return Answer<T>(fieldName); }
		public T GetStatic<T> (string fieldName) { return Answer<T>(fieldName); }
		public T CallStatic<T> (string methodName, params object[] args) { return Answer<T>(methodName); }
		public void Dispose () { }

		private static T Answer<T> (string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(member);
			return values.TryGetValue(member, out object value) ? (T)value : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base(className) { }
	}

	/// <summary>Reads local files ("file://" or a plain path); the web is not reached.</summary>
	public class WWW : IDisposable
	{
		public WWW (string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (File.Exists(path)) bytes = File.ReadAllBytes(path);
			else error = "File not found: " + url;
		}

		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public void Dispose () { }
	}
}
