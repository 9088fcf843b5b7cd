// Host stand-in: a plain replacement of Unity's Object, GameObject, Component, Behaviour and
// MonoBehaviour, written from the game's calls so that its scripts run here. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool destroyQueued;
		[NonSerialized] private string mName;

		public virtual string name { get { return mName; } set { mName = value; } }

		public static implicit operator bool (Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public override bool Equals (object other) { return other == null ? !this : ReferenceEquals(this, other); }
		public override int GetHashCode () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString () { return name + " (" + GetType().Name + ")"; }

		public static void Destroy (Object obj) { Destroy(obj, 0f); }

		public static void Destroy (Object obj, float delay)
		{
			if (!obj || obj.destroyQueued) return;
			UnityHost.QueueDestroy(obj, Time.time + delay);
		}

		public static void DestroyImmediate (Object obj) { if (obj) UnityHost.DestroyNow(obj); }

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of the hierarchy, so passing a child keeps its whole tree alive;
			// Unity applies this only to root objects and warns when given a child.
			if (go) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static Object Instantiate (Object original) { return UnityHost.Clone(original, null); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = UnityHost.Clone(original, null);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static Object Instantiate (Object original, Transform parent) { return UnityHost.Clone(original, parent); }

		public static T Instantiate<T> (T original) where T : Object { return (T)UnityHost.Clone(original, null); }

		public static T Instantiate<T> (T original, Transform parent) where T : Object { return (T)UnityHost.Clone(original, parent); }

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T FindObjectOfType<T> () where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static Object FindObjectOfType (Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static T[] FindObjectsOfType<T> () where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType (Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in UnityHost.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
				}
			}
			// Typed as the type asked for, so that callers can cast it to that array type.
			var typed = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(typed);
			return typed;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool keptOnLoad;
		[NonSerialized] internal bool isAsset;
		private bool mActive = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this("New Game Object") { }

		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			isAsset = UnityHost.buildingAsset;
			components.Add(new Transform { gameObject = this });
			UnityHost.Register(this);
			foreach (Type t in types) AddComponent(t);
		}

		internal GameObject (string name, Transform transform)
		{
			this.name = name;
			isAsset = UnityHost.buildingAsset;
			transform.gameObject = this;
			components.Add(transform);
			UnityHost.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy { get { return mActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive (bool value)
		{
			if (mActive == value) return;
			bool wasActive = activeInHierarchy;
			mActive = value;
			if (wasActive != activeInHierarchy) UnityHost.ActivationChanged(this, !wasActive);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent (Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			if (c is RectTransform rect && components[0].GetType() == typeof(Transform))
			{
				// A UI object's transform becomes a RectTransform, as in the editor.
				Transform old = transform;
				rect.CopyHierarchyFrom(old);
				rect.gameObject = this;
				components[0] = rect;
				return rect;
			}
			c.gameObject = this;
			UnityHost.SerializedDefaults(c);
			components.Add(c);
			UnityHost.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent (Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }

		public Component GetComponent (string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }

		public T[] GetComponents<T> () { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T> () { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T> (bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			var found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		private static void CollectInChildren<T> (GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToList()) CollectInChildren(child.gameObject, includeInactive, found);
		}

		public T GetComponentInParent<T> ()
		{
			// Walks up through inactive objects as well, whereas Unity's GetComponentInParent
			// without includeInactive returns components only from active objects.
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null)) return c;
			}
			return default(T);
		}

		public void SendMessage (string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage (string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToList())
			{
				if (c is MonoBehaviour mb && UnityHost.Call(mb, methodName, value == null ? new object[0] : new[] { value })) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find (string name)
		{
			if (name.Contains("/"))
			{
				// A path starting with "/" starts at a root object; otherwise at any object.
				bool fromRoot = name.StartsWith("/");
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in UnityHost.SceneObjects().Where(g => (!fromRoot || g.transform.parent == null) && g.activeInHierarchy && g.name == parts[0]))
				{
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return UnityHost.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag(tag); }

		/// <summary>
		/// A tag that no active object carries gives null in this stub, including a tag that is not
		/// defined, where Unity throws.
		/// </summary>
		public static GameObject FindWithTag (string tag) { return UnityHost.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectRef;

		public GameObject gameObject { get { return gameObjectRef; } internal set { gameObjectRef = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		public Component GetComponent (Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent (string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T> (bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T>(); }
		public void SendMessage (string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage (string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		private bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				UnityHost.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return mEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, onEnableCalled, started;
		[NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine (string methodName)
		{
			MethodInfo m = UnityHost.FindMethod(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine co in coroutines) co.finished = true;
			coroutines.Clear();
		}
	}

	public abstract class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A running coroutine: stepped by the host each frame until its enumerators end.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool finished;
		internal object waitingOn;
		internal float resumeAt;
		internal bool atEndOfFrame;
		internal int stepFrame;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Runs (IEnumerator routine) { return stack.Contains(routine); }

		internal bool Ready ()
		{
			if (finished || atEndOfFrame || Time.frameCount <= stepFrame) return false;
			if (waitingOn is Coroutine co) return co.finished;
			if (waitingOn is AsyncOperation op) return op.isDone;
			return Time.time >= resumeAt;
		}

		internal void Step ()
		{
			waitingOn = null;
			atEndOfFrame = false;
			resumeAt = 0f;
			stepFrame = Time.frameCount;
			while (!finished && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					// As in Unity, the exception is logged and the coroutine ends.
					Debug.LogException(e);
					break;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) atEndOfFrame = true;
				else if (y is Coroutine || y is AsyncOperation) waitingOn = y;
								return;
			}
			finished = true;
		}
	}
}
