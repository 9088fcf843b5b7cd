/*
 * On drop, creates a new slot from slotPrefab as the last child of this object and moves
 * InventoryDragDrop.mPickedObject into it at unit scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryDrop : MonoBehaviour, IDropHandler {

public InventorySlot slotPrefab;

public void OnDrop(PointerEventData eventData)
{
InventorySlot slot=Instantiate(slotPrefab,Vector3.zero,Quaternion.identity)as InventorySlot;
slot.transform.SetParent(transform);
slot.transform.SetAsLastSibling();

InventoryDragDrop.mPickedObject.transform.SetParent(slot.transform);
InventoryDragDrop.mPickedObject.transform.localScale=Vector3.one;
}

}
