using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Debug helper: pressing O spawns a test collectible at the mouse.
/// </summary>
public class TestInventory : MonoBehaviour {

	public CanvasRenderer collectibleContainer;
	public CollectibleItem collectibleTest;

	private InventoryManager inventoryMngr;
	private List<InventoryItem> mInventoryItemList;

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		//test scale up animation at the mouse position
		if (Input.GetKeyDown (KeyCode.O)) {

			InstantiateTestCollectible();
		}
	}

	private void InstantiateTestCollectible()
	{
		//refer to Instantiate command in unity doc
		CollectibleItem collectibleTestObject = Instantiate (collectibleTest, Input.mousePosition, Quaternion.identity) as CollectibleItem;

		Debug.Log ("Instance obj: " + collectibleTestObject.name);

		//assign object to this canvas controller
		collectibleTestObject.transform.SetParent(collectibleContainer.transform);

		// Scales up from zero so the item animates in.
		collectibleTestObject.ScaleUp(Vector3.zero);
	}
}
