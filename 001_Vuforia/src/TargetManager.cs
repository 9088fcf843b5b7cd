using UnityEngine;

/// <summary>
/// Handles taps in AR: a PickableObject's collectible is carried with the finger and, dropped on
/// the chest, gives its item or evolves its tetrok; a PickableChest raises onChestPicked.
/// </summary>
public class TargetManager : MonoBehaviour {

	public enum State { NONE, DRAG }

	public delegate void OnItemPickedDelegate (bool picked);
	public static event OnItemPickedDelegate onItemPicked;

	public delegate void OnChestPickedDelegate (long chestId);
	public static event OnChestPickedDelegate onChestPicked;

	[SerializeField] private float maxPickDistance = 1000f;

	private State mState = State.NONE;
	private PickableObject mPickedObject;
	private CollectibleItem mCollectible;

	private static TargetManager instance;
	public static TargetManager Instance {
		get {
			if (instance == null) {
				instance = new GameObject ("_TargetManager").AddComponent<TargetManager> ();
			}
			return instance;
		}
	}

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	public State GetState () {
		return mState;
	}

	void Update () {
		if (mState == State.NONE && Input.GetMouseButtonDown (0)) {
			PickAt (Input.mousePosition);
		} else if (mState == State.DRAG) {
			if (mCollectible) {
				mCollectible.transform.position = Input.mousePosition;
			}
			if (!Input.GetMouseButton (0)) {
				Drop (Input.mousePosition);
			}
		}
	}

	private void PickAt (Vector3 screenPosition) {
		RaycastHit hit;
		if (!Camera.main || !Physics.Raycast (Camera.main.ScreenPointToRay (screenPosition), out hit, maxPickDistance)) {
			return;
		}

		PickableChest chest = hit.transform.GetComponentInParent<PickableChest> ();
		if (chest != null) {
			if (onChestPicked != null) {
				onChestPicked (chest.GetChestId ());
			}
			return;
		}

		PickableObject pickable = hit.transform.GetComponentInParent<PickableObject> ();
		if (pickable == null || pickable.GetCollectibleReference () == null) {
			return;
		}

		mPickedObject = pickable;
		mCollectible = pickable.GetCollectibleReference ();
		mCollectible.gameObject.SetActive (true);
		mCollectible.transform.position = screenPosition;
		mCollectible.ScaleUp (Vector3.zero);
		pickable.Hide ();
		SetState (State.DRAG);
	}

	private void Drop (Vector3 screenPosition) {
		UIChest chest = FindObjectOfType<UIChest> ();
		bool onChest = chest != null && IsOver (chest.transform as RectTransform, screenPosition);

		if (onChest) {
			CollectibleItem.Params collectibleParams = mPickedObject.GetCollectibleParams ();
			if (!string.IsNullOrEmpty (collectibleParams.stringId)) {
				// Only a tetrok not found yet is evolved, as the welcome panel's unlock does.
				if (CharactersManager.RecupCharacter (collectibleParams.stringId).evolution == 0) {
					CharactersManager.EvolCharacter (collectibleParams.stringId);
					CharactersManager.SaveCharacters ();
				}
			} else {
				InventoryManager.Instance.AddToInventory (collectibleParams.itemId, collectibleParams.quantity);
				InventoryManager.Instance.PersistInventory ();
			}
			// A dropped item can't be picked again while its sound fades out.
			foreach (Collider collider in mPickedObject.GetComponentsInChildren<Collider> ()) {
				collider.enabled = false;
			}
			mPickedObject.DisableObject (true);
		} else {
			mPickedObject.ShowFade ();
		}

		mCollectible.gameObject.SetActive (false);
		mCollectible = null;
		mPickedObject = null;
		SetState (State.NONE);
	}

	private static bool IsOver (RectTransform target, Vector3 screenPosition) {
		if (target == null) {
			return false;
		}
		Vector3 local = screenPosition - target.position;
		return target.rect.Contains (new Vector2 (local.x, local.y));
	}

	private void SetState (State state) {
		mState = state;
		if (onItemPicked != null) {
			onItemPicked (state == State.DRAG);
		}
	}
}
