using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//Modification de ScrollView
// Lorsqu'on appui sur la flèche les gestions de drag est arreté pour eviter les bugs
public class scrollRect : ScrollRect {
    public override void OnBeginDrag(PointerEventData eventData) {
    }

    public override void OnDrag(PointerEventData eventData) {
    }

    public override void OnEndDrag(PointerEventData eventData) {
    }
}
