using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;


public class InventoryUILoader : MonoBehaviour {

	public static string COLLECTIBLES_RES_PATH = "Collectibles/";

	public InventorySlot slotPrefab;
	public Transform uiItemPrefab;
	public string ItemCategorie;


	private Dictionary<long, InventoryItem> mInventoryItemMap;

	void Start () {
		mInventoryItemMap = new Dictionary<long, InventoryItem>();
		// ItemCategorie must be non-empty, because GetItemsByCategory returns null for an empty
		// value.
		mInventoryItemMap = InventoryManager.Instance.GetItemsByCategory (ItemCategorie);
		InitInventoryLayout ();
	}

	void OnEnable () {
		
	}

	void OnDisable () {
	}

	private void HandleOnInventoryChanged(Dictionary<long, InventoryItem>items){
		foreach (Transform child in this.transform) {
			GameObject.Destroy (child.gameObject);
		}

		this.mInventoryItemMap = items;
		InitInventoryLayout ();
	}

	
	public void InitInventoryLayout () {
		//Clear all children before (avoid having duplication during refresh)
		foreach(Transform child in this.transform){
			GameObject.Destroy(child.gameObject);
		}

		RectTransform currSlot = new RectTransform();
		InventoryItem previousItem = new InventoryItem ();
		int slotQuantity = 0;

		Dictionary<long, InventoryItem> sortDic = new Dictionary<long, InventoryItem>();
		this.mInventoryItemMap = InventoryManager.Instance.GetItemsByCategory (ItemCategorie);
		List<long> keyList = this.mInventoryItemMap.Keys.ToList();

		// Sorting by id puts same-named entries with neighbouring ids in sequence, which the
		// stacking below depends on.
		keyList.Sort ();

		foreach (long key in keyList) {
			sortDic.Add (key, this.mInventoryItemMap [key]);
		}

		this.mInventoryItemMap = sortDic;

		//For each inventory items, instantiate a prefab GameObject and populate it with item's info
		foreach(long key in this.mInventoryItemMap.Keys){
			InventoryItem currItem = this.mInventoryItemMap [key];

			// An item stacks only onto the slot of the previous item shown. For example,
			// same-named entries with quantities 2 and 3 give one slot holding 5 objects labelled
			// "5".
			if(currItem.category == this.ItemCategorie){
				//Check if there are several item instances
				// We check also the current item equals the previous item if yes we stack it
				if(currItem.itemName == previousItem.itemName && currItem.quantity != 0){
					// Initialize ItemPrefab
					for(int i = 0; i < currItem.quantity ; i++){

						// One UI object is created per unit, so quantity 4 gives 4 children.
						Transform currItemObj = Instantiate (uiItemPrefab) as Transform;
						UIItem currItemObjUI = currItemObj.GetComponent<UIItem> ();

						// Add Item UI image to prefab on ItemSlot
						currItemObjUI.SetItemImage (currItem.uiTexture);

						// Add current item quantity
						currItemObjUI.SetQuantity (currItem.quantity);

						//add drag&drop		
						currItemObj.gameObject.AddComponent<InventoryDragDrop> ();

						//affect effect 
						currItemObjUI.SetEffect (currItem.quantity);

						//Re-distribute prefab parents so that we can modify their transforms
						currItemObj.transform.SetParent (currSlot);
						currItemObj.transform.localScale = Vector3.one; // temporary code

						//renaming Item prefab
						currItemObj.name = currItem.itemName;

					}

					slotQuantity += currItem.quantity;
					currSlot.GetComponentInChildren<Text>().text = slotQuantity.ToString();
					previousItem = currItem;

				}else if(currItem.quantity != 0){
					//Dynamically instantiate Slot
					currSlot = Instantiate<InventorySlot> (slotPrefab).transform as RectTransform;
					//Re-distribute slot parents so that we can modify their transforms
					currSlot.SetParent (this.transform);
					currSlot.localScale = Vector3.one; // temporary code

					for(int i = 0; i < currItem.quantity ; i++){

						Transform currItemObj = Instantiate (uiItemPrefab) as Transform;
						UIItem currItemObjUI = currItemObj.GetComponent<UIItem> ();

						// Add Item UI image to prefab on ItemSlot
						currItemObjUI.SetItemImage (currItem.uiTexture);

						// Add current item quantity
						currItemObjUI.SetQuantity (currItem.quantity);

						//add drag&drop		
						currItemObj.gameObject.AddComponent<InventoryDragDrop> ();

						//affect effect 
						currItemObjUI.SetEffect (currItem.quantity);

						//Re-distribute prefab parents so that we can modify their transforms
						currItemObj.transform.SetParent (currSlot);
						currItemObj.transform.localScale = Vector3.one; // temporary code

						//renaming Item prefab
						currItemObj.name = currItem.itemName;

					}

					// A new name restarts the slot count.
					slotQuantity = currItem.quantity;
					currSlot.GetComponentInChildren<Text>().text = slotQuantity.ToString();
					previousItem = currItem;
				}			
			}
		}
	}
}
