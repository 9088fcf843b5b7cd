// Host stand-in: the small part of the Unity player that the scripts rely on, kept plain. It holds
// the live objects, calls the lifecycle messages in Unity's order, runs frames on simulated time,
// loads a scene by build index (the objects of a scene are built by whatever the caller registered
// for that index, as Unity would load them from the scene file), hands registered prefabs to
// Resources.Load, clicks objects and sets input. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class UnityHost
	{
		private static List<GameObject> objects = new List<GameObject>();
		private static List<Component> pendingAwake;
		private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool buildingAsset;
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static int pendingScene = -1;
		internal static AsyncOperation pendingOperation;

		/// <summary>What each build index holds: called to create its objects when it loads.</summary>
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

		/// <summary>Everything Debug.Log and its kin wrote.</summary>
		public static readonly List<string> log = new List<string>();

		/// <summary>A fresh player: no objects, no scenes, time zero, empty prefs and input.</summary>
		public static void Reset (string persistentDataPath)
		{
			objects = new List<GameObject>();
			pendingAwake = null;
			destroyQueue.Clear();
			scenes.Clear();
			prefabs.Clear();
			log.Clear();
			Analytics.Analytics.sent.Clear();
			EventSystems.EventSystem.current = null;
			GooglePlayDownloader.expansionFolder = null;
			GooglePlayDownloader.fetchRequested = false;
			AndroidJavaObject.values.Clear();
			pendingScene = -1;
			pendingOperation = null;
			Time.Reset();
			Input.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			Application.persistentDataPath = persistentDataPath;
			Application.dataPath = AppContext.BaseDirectory;
			Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.isQuitting = false;
			PlayerPrefs.Reload();
			SceneManager.activeIndex = -1;
			Camera.ResetAll();
		}

		/// <summary>Builds objects as a scene or prefab does: their Awake and OnEnable wait until all are built.</summary>
		public static void Build (Action build)
		{
			bool outer = pendingAwake == null;
			if (outer) pendingAwake = new List<Component>();
			try
			{
				build();
			}
			finally
			{
				if (outer)
				{
					List<Component> built = pendingAwake;
					pendingAwake = null;
					foreach (Component c in built) Activate(c);
				}
			}
		}

		/// <summary>Registers a prefab built by the caller: kept out of the scene, handed out by Resources.Load.</summary>
		public static GameObject Prefab (string path, Action<GameObject> build)
		{
			bool outer = buildingAsset;
			buildingAsset = true;
			try
			{
				var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				build(go);
				prefabs[path] = go;
				return go;
			}
			finally
			{
				buildingAsset = outer;
			}
		}

		internal static void Register (GameObject go)
		{
			if (!go.isAsset) objects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects ()
		{
			return objects.Where(g => !g.destroyed).ToList();
		}

		internal static void ComponentAdded (Component c)
		{
			if (c.gameObject.isAsset) return;
			if (pendingAwake != null) pendingAwake.Add(c);
			else Activate(c);
		}

		private static void Activate (Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", new object[0]);
			}
			if (mb.enabled && !mb.onEnableCalled && mb.gameObject.activeInHierarchy && !mb.destroyed)
			{
				mb.onEnableCalled = true;
				Call(mb, "OnEnable", new object[0]);
			}
		}

		private static void Deactivate (Component c)
		{
			if (c is MonoBehaviour mb && mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				Call(mb, "OnDisable", new object[0]);
			}
		}

		internal static void ActivationChanged (GameObject go, bool nowActive)
		{
			if (go.isAsset) return;
			foreach (Component c in Subtree(go).SelectMany(g => g.components).ToList())
			{
				if (nowActive)
				{
					if (c.gameObject.activeInHierarchy)
					{
						if (pendingAwake != null) { if (!pendingAwake.Contains(c)) pendingAwake.Add(c); }
						else Activate(c);
					}
				}
				else
				{
					Deactivate(c);
					if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				}
			}
		}

		internal static void EnabledChanged (Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.awoken || !mb.gameObject.activeInHierarchy || mb.gameObject.isAsset) return;
			if (mb.enabled) Activate(mb);
			else Deactivate(mb);
		}

		private static IEnumerable<GameObject> Subtree (GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
			{
				foreach (GameObject g in Subtree(child.gameObject)) yield return g;
			}
		}

		/// <summary>Finds an instance method by name on a type or its bases, public or not.</summary>
		internal static MethodInfo FindMethod (Type type, string name, int argCount)
		{
			string key = type.FullName + "." + name + "/" + argCount;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message such as Update or OnMouseDown if the script has it; a method with one
		/// parameter called with no value gets its default.</summary>
		internal static bool Call (MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null && args.Length == 0)
			{
				m = FindMethod(mb.GetType(), name, 1);
				if (m != null)
				{
					Type p = m.GetParameters()[0].ParameterType;
					args = new[] { p.IsValueType ? Activator.CreateInstance(p) : null };
				}
			}
			if (m == null) return false;
			try
			{
				object result = m.Invoke(mb, args);
				if (result is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				// As in Unity, an exception in a message is logged and the game goes on.
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		private static List<MonoBehaviour> LiveBehaviours ()
		{
			return SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(mb => mb.enabled && mb.awoken && !mb.destroyed).ToList();
		}

		/// <summary>Sends a message to every live script, as Unity does for OnLevelWasLoaded or OnApplicationQuit.</summary>
		public static void Broadcast (string name, params object[] args)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb && mb.gameObject.activeInHierarchy) Call(mb, name, args);
			}
		}

		/// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, end of frame.</summary>
		public static void Frame ()
		{
			Time.Advance();
			ProcessDestroyQueue();
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
				{
					mb.started = true;
					Call(mb, "Start", new object[0]);
				}
			}
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				// A script created during this frame's Start phase gets its Start before its first Update, next frame.
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "Update", new object[0]);
			}
			StepCoroutines(false);
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "LateUpdate", new object[0]);
			}
			StepCoroutines(true);
			if (pendingOperation != null) pendingOperation.Advance();
			ProcessDestroyQueue();
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				LoadScene(index);
			}
			Camera.EndFrame();
			Input.EndFrame();
		}

		private static void StepCoroutines (bool endOfFrame)
		{
			foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy).ToList())
			{
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					foreach (Coroutine co in mb.coroutines.ToList())
					{
						if (mb.destroyed || !go.activeInHierarchy) break;
						if (endOfFrame ? co.atEndOfFrame && !co.finished : co.Ready()) co.Step();
					}
					mb.coroutines.RemoveAll(c => c.finished);
				}
			}
		}

		public static void Frames (int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		/// <summary>Runs frames until the simulated time has moved on by the given seconds.</summary>
		public static void Run (float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - 1e-4f) Frame();
		}

		internal static void QueueDestroy (Object obj, float at)
		{
			obj.destroyQueued = true;
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
		}

		private static void ProcessDestroyQueue ()
		{
			foreach (var entry in destroyQueue.ToList())
			{
				if (entry.Value > Time.time) continue;
				destroyQueue.Remove(entry);
				DestroyNow(entry.Key);
			}
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyNow(c);
				go.destroyed = true;
				if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					Deactivate(mb);
					mb.StopAllCoroutines();
					if (mb.awoken) Call(mb, "OnDestroy", new object[0]);
				}
				c.destroyed = true;
				if (!(c is Transform)) c.gameObject.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		/// <summary>Loads a build index at once, as the player does at start and at the end of a frame.</summary>
		public static void LoadScene (int index)
		{
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
			{
				DestroyNow(go);
			}
			bool firstScene = SceneManager.activeIndex < 0;
			SceneManager.activeIndex = index;
			if (scenes.TryGetValue(index, out Action build)) Build(build);
			// As in Unity, the scene that the player starts with gets no OnLevelWasLoaded.
			if (!firstScene) Broadcast("OnLevelWasLoaded", index);
		}

		/// <summary>Deep-copies an object or a component's object tree, as Instantiate does.</summary>
		internal static Object Clone (Object original, Transform parent)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = null;
			Build(() =>
			{
				bool asset = buildingAsset;
				buildingAsset = true;
				copy = CopyTree(source, map);
				buildingAsset = asset;
				foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
				foreach (var pair in map)
				{
					if (pair.Value is GameObject g)
					{
						g.isAsset = false;
						objects.Add(g);
					}
				}
				copy.name = source.name + "(Clone)";
				if (parent != null) copy.transform.SetParent(parent, false);
				foreach (GameObject g in Subtree(copy)) foreach (Component c in g.components) ComponentAdded(c);
			});
			return original is GameObject ? copy : map[original];
		}

		private static GameObject CopyTree (GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, (Transform)Activator.CreateInstance(source.transform.GetType(), true));
			go.tag = source.tag;
			go.layer = source.layer;
			go.SetActive(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = go;
				go.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentRef = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		private static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
				if (to is Behaviour b) b.enabled = ((Behaviour)from).enabled;
			}
		}

		/// <summary>As Unity's serializer does for a new script: its serialized strings, arrays, lists and
		/// serializable classes are never null.</summary>
		internal static void SerializedDefaults (Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
				}
			}
		}

		private static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return o != null && map.TryGetValue(o, out Object mapped) ? mapped : value;
			if (value is Array array && !(value is string))
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is System.Collections.IList list && value.GetType().IsGenericType)
			{
				var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			if (value is Events.UnityEventBase evt) return evt.Copy();
			return value;
		}

		/// <summary>A tap on an object with a collider: OnMouseDown then OnMouseUpAsButton and OnMouseUp.</summary>
		public static void Click (GameObject go)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => m.isActiveAndEnabled).ToList())
			{
				Call(mb, "OnMouseDown", new object[0]);
			}
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => m.isActiveAndEnabled).ToList())
			{
				Call(mb, "OnMouseUpAsButton", new object[0]);
				Call(mb, "OnMouseUp", new object[0]);
			}
		}

		/// <summary>Quits the player: OnApplicationQuit, then every object goes.</summary>
		public static void Quit ()
		{
			Application.isQuitting = true;
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
		}
	}
}
