using UnityEngine;

/// <summary>
/// Class defining unique chest by their IDs
/// </summary>
public class PickableChest : MonoBehaviour {

	[SerializeField] private long chestId;

	/// <summary>
	/// In OpenChest, an id of 0 or less consumes a key and adds nothing.
	/// </summary>
	public long GetChestId () {
		return chestId;
	}
}
