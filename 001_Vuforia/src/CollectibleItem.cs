using UnityEngine;

/// <summary>
/// The UI image of a picked item, carried to the chest; Params tells what it gives.
/// </summary>
public class CollectibleItem : MonoBehaviour {

	public class Params {
		public long itemId;
		public string stringId;
		public int quantity;

		public Params (long itemId, string stringId, int quantity) {
			this.itemId = itemId;
			this.stringId = stringId;
			this.quantity = quantity;
		}
	}

	[SerializeField] private float scaleTime = 0.3f;

	void Awake () {
		iTween.Init (gameObject);
	}

	public void ScaleUp (Vector3 from) {
		transform.localScale = from;
		iTween.ValueTo (gameObject, iTween.Hash ("from", from, "to", Vector3.one, "time", scaleTime,
		                                         "onupdate", "SetScale"));
	}

	private void SetScale (Vector3 scale) {
		transform.localScale = scale;
	}
}
