using UnityEngine;


/// <summary>
/// Handle the display of different levels with custom unclock conditions (objects required, other level done)
/// Every condition left empty is ignored
/// </summary>
public class PanoramaLevelSelector : MonoBehaviour {

	[SerializeField] private LoadingManager.Level level;
	// Condition to have to open level
	[SerializeField] private string[] requiredTetroks;
	/// <summary>
	/// Each listed id needs a quantity above 0.
	/// </summary>
	[SerializeField] private long[] requiredObjects;
	[SerializeField] SpriteRenderer padlockRenderer;
	[SerializeField] private bool anyTetrokRequired;
	// Set only if all the conditions are verified
	public bool conditionsVerified {
		get; private set;
	}

	// Get the associated level
	public LoadingManager.Level GetLevel () {
		return this.level;
	}


	/// <summary>
	/// The padlock is evaluated only once, here, so later captures or items do not update it. With
	/// no conditions, its GameObject is destroyed.
	/// </summary>
	void Awake () {
		if (this.padlockRenderer != null) {
			if (HasConditions ()) {
				bool padlockActive = VerifyConditions () ? false : true;
				this.padlockRenderer.enabled = padlockActive;
			} else {
				Destroy (this.padlockRenderer.gameObject);
			}
		}
	}

	/// <summary>
	/// Tells if there is any condition set 
	/// </summary>
	/// <returns><c>true</c> if it has conditions; otherwise, <c>false</c>.</returns>
	public bool HasConditions () {
		return this.anyTetrokRequired || this.requiredTetroks.Length > 0 || this.requiredObjects.Length > 0;
	}

	/// <summary>
	/// Verifies the conditions and opens a level if all the conditions are verified
	/// </summary>
	public bool VerifyConditions () {

		// Starts true and any failed check clears it, so every set condition must hold. Calling
		// this also updates conditionsVerified.
		conditionsVerified = true;

		if (this.anyTetrokRequired) {
			int ownedTetroks = CharactersManager.OwnTetrok ().Count;
			if (ownedTetroks <= 0) {
				this.conditionsVerified = false;
			}
		}

		if (this.requiredTetroks.Length > 0) {
			for(int i = 0; i < requiredTetroks.Length; i++) {
				if (!CharactersManager.IsTetrokCaptured (requiredTetroks [i])) {
					this.conditionsVerified = false;
					break;
				}
			}
		}

		if (this.requiredObjects.Length > 0) {
			InventoryManager inventoryManager = InventoryManager.Instance;
			for(int i = 0; i < this.requiredObjects.Length; i++) {
				// An owned item at quantity 0 counts as missing.
				if (inventoryManager.GetItemQuantity (this.requiredObjects[i]) <= 0) {
					this.conditionsVerified = false;
					break;
				}
			}
		}

		return this.conditionsVerified;
	}



	/// <summary>
	/// Tells if the level has already a tetrok on it or not
	/// </summary>
	public bool IsOccupied () {
		bool occupied = false;

		// The lookup uses this GameObject's name, so renaming the object changes the result.
		string tetrokHere = CharactersManager.IsThere (this.gameObject.name);
		if(!string.IsNullOrEmpty (tetrokHere)) {
			occupied = true;
		}

		return occupied;
	}


}
