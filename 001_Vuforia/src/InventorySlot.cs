/*
 * A drop target in the inventory UI whose item is its first child, or null when it has none.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventorySlot : MonoBehaviour, IDropHandler {
	public GameObject item {
		get {
			if (transform.childCount > 0) {
				return transform.GetChild (0).gameObject;
			}
			return null;
		}
	}
	#region IDropHandler implementation

	public void OnDrop (PointerEventData eventData) {
		// An occupied slot ignores the drop; otherwise the picked object is reparented here.
		if (!item) {
			InventoryDragDrop.mPickedObject.transform.SetParent (this.transform);
			InventoryDragDrop.mPickedObject.transform.localScale = Vector3.one;
		}
	}

	#endregion
}
