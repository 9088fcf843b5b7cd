// Host stand-in: a plain replacement of Unity's Transform and RectTransform (parenting, sibling
// order, local and world position and scale), written from the game's calls. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentRef;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyHierarchyFrom (Transform other)
		{
			parentRef = other.parentRef;
			children = other.children;
			foreach (Transform child in children) child.parentRef = this;
			if (parentRef != null) parentRef.children[parentRef.children.IndexOf(other)] = this;
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
		}

		public Transform parent
		{
			get { return parentRef; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return parentRef == null ? this : parentRef.root; } }
		public int childCount { get { return children.Count; } }

		public void SetParent (Transform newParent) { SetParent(newParent, true); }

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 world = position;
			Vector3 worldScale = lossyScale;
			if (parentRef != null) parentRef.children.Remove(this);
			parentRef = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = Divide(worldScale, parentScale);
				position = world;
			}
			if (wasActive != gameObject.activeInHierarchy) UnityHost.ActivationChanged(gameObject, !wasActive);
		}

		private static Vector3 Divide (Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public Vector3 lossyScale
		{
			get { return parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale); }
		}

		public Vector3 position
		{
			// World position here scales by the parents' lossyScale but ignores their rotation,
			// unlike Unity, which also rotates the local offset by the parent's rotation.
			get { return parentRef == null ? localPosition : parentRef.position + Vector3.Scale(parentRef.lossyScale, localPosition); }
			set { localPosition = parentRef == null ? value : Divide(value - parentRef.position, parentRef.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return parentRef == null ? localRotation : Quaternion.Euler(parentRef.rotation.eulerAngles + localRotation.eulerAngles); }
			set { localRotation = parentRef == null ? value : Quaternion.Euler(value.eulerAngles - parentRef.rotation.eulerAngles); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public void Translate (Vector3 translation) { position += translation; }
		public void Translate (float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		/// <summary>
		/// The space argument is ignored and every Translate moves the world position, unlike
		/// Unity, where Space.Self, the default, moves along the object's own rotated axes.
		/// </summary>
		public void Translate (Vector3 translation, Space relativeTo) { Translate(translation); }

		public Transform GetChild (int index) { return children[index]; }

		public Transform Find (string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part) { next = child; break; }
				}
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public void SetAsLastSibling ()
		{
			if (parentRef == null) return;
			parentRef.children.Remove(this);
			parentRef.children.Add(this);
		}

		public IEnumerator GetEnumerator () { return new List<Transform>(children).GetEnumerator(); }
	}

	public enum Space { World, Self }

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 offsetMin;
		public Vector2 offsetMax;

		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}
}
