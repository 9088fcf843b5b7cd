/*
 * Shows TEXT_PREFIX followed by the player's key count, for example "x3" for 3 keys. It is set
 * once in Awake and refreshed whenever an added or removed inventory item has the key id. Changes
 * to other items leave the text untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIKeyIndicator : MonoBehaviour {
	public static readonly string TEXT_PREFIX = "x";
	[SerializeField] private Text keyText;

	void Awake () {
		SetKeyQuantity ();
	}

	void OnEnable () {

		InventoryManager.onInventoryItemAdded += HandleonInventoryItemChanged;

		InventoryManager.onInventoryItemRemoved += HandleonInventoryItemChanged;
	}
	
	void OnDisable () {

		InventoryManager.onInventoryItemAdded -= HandleonInventoryItemChanged;

		InventoryManager.onInventoryItemRemoved -= HandleonInventoryItemChanged;
	}

	private void HandleonInventoryItemChanged (InventoryItem item) {

		if(item.id == InventoryItemConstants.KEY_ID) {

			SetKeyQuantity ();
		}
	}

	private void SetKeyQuantity () {
		
		if (keyText) {
			
			int keyQuantity = InventoryManager.Instance.GetItemQuantity (InventoryItemConstants.KEY_ID);

			keyText.text = TEXT_PREFIX + keyQuantity;
		}
	}

}
