// Host stand-in: plain replacements of Unity's UI (Text, Image, Button, Scrollbar, Slider,
// ScrollRect), its events (UnityEvent) and its event system (drag, drop and pointer handlers,
// PointerEventData, EventSystem.current.RaycastAll through the camera), plus the audio mixer and the
// analytics service (which records its events). Written from the game's calls. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase Copy ();
	}

	public class UnityEvent : UnityEventBase
	{
		private readonly List<Action> listeners = new List<Action>();
		public void AddListener (Action call) { listeners.Add(call); }
		public void Invoke () { foreach (Action a in listeners.ToList()) a(); }
		internal override UnityEventBase Copy () { return (UnityEventBase)Activator.CreateInstance(GetType()); }
	}

	public class UnityEvent<T> : UnityEventBase
	{
		private readonly List<Action<T>> listeners = new List<Action<T>>();
		public void AddListener (Action<T> call) { listeners.Add(call); }
		public void Invoke (T value) { foreach (Action<T> a in listeners.ToList()) a(value); }
		internal override UnityEventBase Copy () { return (UnityEventBase)Activator.CreateInstance(GetType()); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>Host: a tap on the button runs its listeners when it can be pressed.</summary>
		public void Press ()
		{
			if (isActiveAndEnabled && interactable) onClick.Invoke();
		}
	}

	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		private float mValue;
		public float size = 0.2f;
		public float value { get { return mValue; } set { value = Mathf.Clamp01(value); if (mValue != value) { mValue = value; onValueChanged.Invoke(value); } } }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f;
		public float maxValue = 1f;
		private float mValue;
		public float value
		{
			get { return mValue; }
			set
			{
				value = Mathf.Clamp(value, minValue, maxValue);
				if (mValue == value) return;
				mValue = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public bool horizontal = true, vertical = true;
		[NonSerialized] private Vector2 dragStart;
		[NonSerialized] private Vector2 contentStart;

		public virtual void OnBeginDrag (PointerEventData eventData)
		{
			dragStart = eventData.position;
			if (content != null) contentStart = content.anchoredPosition;
		}

		public virtual void OnDrag (PointerEventData eventData)
		{
			if (content == null) return;
			Vector2 delta = eventData.position - dragStart;
			// Content follows the raw screen-space pointer delta with no clamping, elasticity,
			// inertia or scrollbar update, unlike Unity's ScrollRect, which converts to local
			// space and applies its movement type.
			content.anchoredPosition = contentStart + new Vector2(horizontal ? delta.x : 0f, vertical ? delta.y : 0f);
		}

		public virtual void OnEndDrag (PointerEventData eventData) { }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag (PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag (PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag (PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop (PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp (PointerEventData eventData); }

	public class PointerEventData
	{
		public PointerEventData (EventSystem eventSystem) { }
		public Vector2 position;
		public Vector2 delta;
		public Vector2 pressPosition;
		public GameObject pointerDrag;
		public RaycastResult pointerCurrentRaycast;
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public float distance;
		public Vector3 worldPosition;
	}

	/// <summary>Raycasts a screen point through Camera.main against colliders, nearest first.</summary>
	public class EventSystem : UIBehaviour
	{
		private static EventSystem mCurrent;

		public static EventSystem current
		{
			get { return mCurrent ? mCurrent : (mCurrent = Object.FindObjectOfType<EventSystem>()); }
			set { mCurrent = value; }
		}

		/// <summary>
		/// Only BoxCollider and BoxCollider2D objects are hit and results are ordered by distance
		/// alone, unlike Unity, where registered raycasters also hit UI graphics and results are
		/// sorted by raycaster, sorting layer and order before distance.
		/// </summary>
		public void RaycastAll (PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			Camera cam = Camera.main;
			if (cam == null) return;
			Ray ray = cam.ScreenPointToRay(eventData.position);
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				float t = box.enabled ? box.Hit(ray) : -1f;
				if (t >= 0f) raycastResults.Add(new RaycastResult { gameObject = box.gameObject, distance = t, worldPosition = ray.GetPoint(t) });
			}
			Vector3 world = cam.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0f));
			foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
			{
				if (box.Contains(world)) raycastResults.Add(new RaycastResult { gameObject = box.gameObject, distance = box.transform.position.z - cam.transform.position.z, worldPosition = world });
			}
			raycastResults.Sort((a, b) => a.distance.CompareTo(b.distance));
		}

		/// <summary>Host: a drag of a UI object from one point to another, dropped on the given target.</summary>
		public static void Drag (GameObject dragged, Vector2 from, Vector2 to, GameObject dropTarget)
		{
			var data = new PointerEventData(current) { position = from, pressPosition = from, pointerDrag = dragged };
			Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
			data.delta = to - from;
			data.position = to;
			Input.mousePosition = to;
			Execute<IDragHandler>(dragged, h => h.OnDrag(data));
			if (dropTarget != null)
			{
				data.pointerCurrentRaycast = new RaycastResult { gameObject = dropTarget };
				Execute<IDropHandler>(dropTarget, h => h.OnDrop(data));
			}
			Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
		}

		/// <summary>Sends an event to the handlers on an object; as in Unity, an exception is logged.</summary>
		private static void Execute<T> (GameObject target, Action<T> send)
		{
			// Every component implementing the handler gets the event, even a disabled one, unlike
			// Unity's ExecuteEvents, which skips behaviours that are not active and enabled.
			foreach (T handler in target.GetComponents<T>())
			{
				try
				{
					send(handler);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }

	public class AudioMixer : Object
	{
		private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		/// <summary>
		/// Any name is accepted and stored, so SetFloat always returns true, unlike Unity, which
		/// returns false for a parameter the mixer does not expose.
		/// </summary>
		public bool SetFloat (string name, float value) { parameters[name] = value; return true; }
		public bool GetFloat (string name, out float value) { return parameters.TryGetValue(name, out value); }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

	/// <summary>The analytics service is not reached: each event is recorded here.</summary>
	public static class Analytics
	{
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> sent = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult CustomEvent (string customEventName, IDictionary<string, object> eventData)
		{
			sent.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			return AnalyticsResult.Ok;
		}
	}
}
