using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

/*
 * Purpose: Handles the inventory logic (Read and Write inventory data, the Unity side of the inventory logic is found in InventoryInteractionManager.cs script)
 * Creation date: Febuary 19 2016
 **/
public class InventoryManager : MonoBehaviour
{
	/// <summary>
	/// Static events outlive scene loads. The Handle* helpers raise them only when someone is
	/// subscribed.
	/// </summary>
	public static event InventoryChangedDelegate onInventoryChanged;
	public static event InventoryItemAddedDelegate onInventoryItemAdded;
	public static event InventoryItemAlreadyOwnedDelegate onInventoryItemAlreadyOwned;
	public static event InventoryItemRemovedDelegate onInventoryItemRemoved;

	public delegate void InventoryChangedDelegate(Dictionary<long, InventoryItem> items);
	public delegate void InventoryItemAddedDelegate(InventoryItem item);
	public delegate void InventoryItemAlreadyOwnedDelegate(InventoryItem item);
	public delegate void InventoryItemRemovedDelegate(InventoryItem item);

	private static readonly string INVENTORY_PRESETS_FILE = "InventoryPresets/inventoryPresets";
	private string INVENTORY_DATA_FILE; // See Awake() for real path

	private Dictionary<long, InventoryItemPresets> mInventoryPresetsMap; // Stores the model objects used to re-initialize the InventoryMap's properties
	private Dictionary<long, InventoryItem> mCurrInventoryMap; //Stores the current state of the user's inventory

	private static bool appIsQuitting = false;
	private static InventoryManager instance;
	private static bool DONT_DESTROY_ON_LOAD = true;
	/// <summary>
	/// Lazily creates a persistent GameObject. AddComponent runs Awake at once, so presets and save
	/// data are loaded before the instance is returned.
	/// </summary>
	public static InventoryManager Instance{
		get{
			//Don't create any thing if application is quitting
			if(appIsQuitting){
				// Once any InventoryManager has been destroyed, this returns null for the rest of
				// the run, so callers must handle null.
				return null;
			}

			if (instance == null) {
				instance = new GameObject ("_InventoryManager").AddComponent<InventoryManager> ();
				if (DONT_DESTROY_ON_LOAD) {
					DontDestroyOnLoad (instance.gameObject);	
				}
			}
			return instance;
		}
	}


	void Awake(){
		// persistentDataPath cannot be read from a MonoBehaviour field initializer, so it is set
		// here.
		INVENTORY_DATA_FILE = Application.persistentDataPath + "/inventoryInfo.dat";
		// Presets must load first because LoadInventoryData drops saved ids that have no preset.
		LoadInventoryPresets ();
		LoadInventoryData ();
	}

	void OnDestroy(){
		appIsQuitting = true; // Ensures that there's no singleton duplication
	}

	/// <summary>
	/// Saves on pause too, since on mobile the process can be killed without OnApplicationQuit.
	/// </summary>
	void OnApplicationPause(bool paused){
		if (paused) {
			PersistInventory ();
		}
	}

	void OnApplicationQuit(){
		PersistInventory ();
	}
		
	#region Data Loading Logic
	/*
	 * Save the changes made in inventory and persists them into inventory save data file
	 * Reason for not using PlayerPrefs object: it's horrible when it comes to lists/arrays
	 * http://answers.unity3d.com/questions/987766/cant-save-simple-arraylist-with-playerprefssetstri.html
	 * */
	public void PersistInventory(){
		#region Exceptions
		// Nothing is written until LoadInventoryData has built the map.
		if(mCurrInventoryMap == null){
			LogUtils.LogError(this.GetType().ToString(), "Data files are not initialized");
			return;
		}
		#endregion

		InventorySaveData saveData = new InventorySaveData();
		// Only id and quantity are saved. Every other field is rebuilt from the presets on load.
		saveData.itemList = new List<InventoryItemSaveData>(this.mCurrInventoryMap.Count);
		foreach(InventoryItem item in  this.mCurrInventoryMap.Values){
			//Populate and add save data list to inventory map
			saveData.itemList.Add(new InventoryItemSaveData(item.id, item.quantity));
		}
		// Save data into file
		BinaryFormatter formatter = new BinaryFormatter();
		// File.Create truncates, so each save replaces the whole file.
		FileStream file = File.Create(INVENTORY_DATA_FILE); // Create an inventory save file
		formatter.Serialize(file, saveData); // Serialize the data into the save file
		file.Close();

		LogUtils.LogDebug(this.GetType().ToString(), "Inventory changes serialized in save file");
	}

	// Init mInventoryPresetsMap from inventoryPresets.dat file
	private void LoadInventoryPresets(){
		mInventoryPresetsMap = new Dictionary<long, InventoryItemPresets>();

		TextAsset temp = Resources.Load<TextAsset>(INVENTORY_PRESETS_FILE);

		if(temp == null){
			LogUtils.LogError(this.GetType().ToString(), "Inventory Presets data file does not exist");
			return;
		}

		Stream stream = new MemoryStream(temp.bytes);
		BinaryFormatter formatter = new BinaryFormatter();
		// The asset must hold a List<InventoryItemPresets>. Null entries and id -1 are skipped,
		// and a duplicate id makes Add throw.
		var inventoryPresetList = formatter.Deserialize(stream) as List<InventoryItemPresets>;

		for(int i = 0; i < inventoryPresetList.Count; i++){
			if(inventoryPresetList[i] != null && inventoryPresetList[i].id != -1){
				mInventoryPresetsMap.Add(inventoryPresetList[i].id,inventoryPresetList[i]);
			}
		}
		stream.Close ();

		LogUtils.LogDebug(this.GetType().ToString(), "Inventory Presets successfully loaded");
	}

	// Init mCurrInventoryMap & inventory save file
	private bool LoadInventoryData(){
		bool success = true;

		mCurrInventoryMap = new Dictionary<long, InventoryItem>();
		// Inventory has already been initialized in the past
		if (File.Exists (INVENTORY_DATA_FILE)) {
			// mInventoryPresetsMap has to be initialized
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Open (INVENTORY_DATA_FILE, FileMode.Open);
			InventorySaveData data;
			try {
				// A file that fails to deserialize throws past this try. The finally only closes
				// the stream.
				data = bf.Deserialize (file) as InventorySaveData; //Read from inventory save file
			} finally {
				file.Close ();
			}

			// Content of another type deserializes to null. The map then stays empty, no change
			// event fires, and false is returned.
			if (data != null) { // Load data was successful
				// Update inventory map (mCurrInventoryMap) from the saved items
				for (int i = 0; i < data.itemList.Count; i++) {
					// Check if data currently saved exists in the defined presets
					if (!mInventoryPresetsMap.ContainsKey (data.itemList [i].id)) {
						// Dropped ids disappear from the file at the next save.
						continue; // Ignore non-existent objects
					}
					// Start construction InventoryMap object
					InventoryItem item = new InventoryItem (mInventoryPresetsMap [data.itemList [i].id]);
					item.quantity = data.itemList [i].quantity;
					// Insert InventoryItem into inventory map
					mCurrInventoryMap.Add(data.itemList [i].id, item);
				}

				LogUtils.LogDebug(this.GetType().ToString(), "Inventory Data (save file) successfully loaded");
				HandleOnInventoryChanged ();
			} else { // Failed to read inventory save file
				LogUtils.LogError(this.GetType().ToString() , "ERROR: could not load saved data.");
				success = false;
			}
		} else{ // Inventory Data file doesn't exist
			LogUtils.LogDebug(this.GetType().ToString(), "Inventory data does not exist.");
			HandleOnInventoryChanged ();
		}
		return success;
	}

	// Deletes game save
	public void DeleteSave(){
		LogUtils.LogDebug (this.GetType().ToString(), "Deleting save file...");
		// Deletes the save file if it exists
		if (File.Exists (INVENTORY_DATA_FILE)) {
			File.Delete (INVENTORY_DATA_FILE);
			LogUtils.LogDebug(this.GetType().ToString(), "Save file deleted");
		} else {
			LogUtils.LogError (this.GetType().ToString(), "File does not exists");
		}
		// The reload leaves an empty map and raises onInventoryChanged.
		LoadInventoryData ();
	}
	#endregion

	#region Inventory Management
	//Add an item in player's Inventory (If item is not Inventory Presets, the process will fail)
	public bool AddToInventory(long id, int quantity){
		// Unknown ids and items already at maxQuantity return false. Quantity is clamped to [0,
		// maxQuantity], so 8 of 10 plus 5 stores 10 and logs x2. A new entry is stored even when
		// it is clamped to 0.
		bool successfullyAdded = false;

		// item is not within the Inventory presets
		if (!mInventoryPresetsMap.ContainsKey (id)) {
			return false;
		}

		// item exists ?
		if (mCurrInventoryMap.ContainsKey (id)) {
			// Items within the quantity cap
			InventoryItem currItem = mCurrInventoryMap[id];

			if (currItem.quantity < currItem.maxQuantity) {
				int qtEdited = currItem.quantity;
				// Change quantity by directly modifying it (Yay, no set accessors)
				currItem.quantity += quantity;
				// Clamp value if inventory cap has been reached
				currItem.quantity = Mathf.Clamp(currItem.quantity, 0, currItem.maxQuantity);
				qtEdited = currItem.quantity - qtEdited;
				// Listeners get a new item built from the preset, not the stored entry.
				HandleOnInventoryItemAdded( new InventoryItem (mInventoryPresetsMap [id]));
				LogUtils.LogDebug(this.GetType().ToString(), "Added item to Inventory (x"+ qtEdited +"): " + currItem.itemName);
				successfullyAdded = true;
			} else {
				LogUtils.LogDebug(this.GetType().ToString(), "Could not save " + currItem.itemName + ", max quantity reached");
				HandleOnInventoryItemAlreadyOwned( new InventoryItem (mInventoryPresetsMap [id]));
			}
		} else {
			InventoryItem newItem = new InventoryItem(mInventoryPresetsMap[id]);
			newItem.quantity = quantity;
			newItem.quantity = Mathf.Clamp(newItem.quantity, 0, newItem.maxQuantity);
			mCurrInventoryMap.Add (newItem.id, newItem);
			HandleOnInventoryItemAdded (newItem);
			LogUtils.LogDebug(this.GetType().ToString(), "Added new item to Inventory (x"+ newItem.quantity +"): " + newItem.itemName);
			successfullyAdded = true;
		}
		return successfullyAdded;
	}

	/// <summary>
	/// Adds the all to inventory (max quantity).
	/// </summary>
	public void AddAllToInventory(){
		// Replaces the inventory with every preset at max quantity. It raises no event and does
		// not save.
		if(this.mInventoryPresetsMap == null){
			LoadInventoryPresets();
		}
		if(this.mCurrInventoryMap == null){
			LoadInventoryData();
		}

		mCurrInventoryMap.Clear();

		foreach(InventoryItemPresets itemPreset in mInventoryPresetsMap.Values){
			InventoryItem item = new InventoryItem(itemPreset);
			item.quantity = itemPreset.maxQuantity;
			this.mCurrInventoryMap.Add(itemPreset.id, item);
		}

	}


	// Deletes an item in player's Inventory if it exists.
	public bool RemoveFromInventory(long id, int quantity){
		// Returns false for unknown or unowned ids and when the quantity is already 0. Entries
		// stay in the map at 0 instead of being removed, so 3 minus 5 stores 0 and logs x3.
		bool successfullyRemoved = false;
		if(this.mInventoryPresetsMap == null){
			LoadInventoryPresets();
		}
		if(this.mCurrInventoryMap == null){
			LoadInventoryData();
		}

		if (!mInventoryPresetsMap.ContainsKey (id)) {
			return false;
		}

		if (mCurrInventoryMap.ContainsKey (id)) {
			// Items within the quantity cap
			InventoryItem currItem = this.mCurrInventoryMap[id];

			if (currItem.quantity > 0) {
				int qtEdited = currItem.quantity;
				currItem.quantity -= quantity;
				// Clamp value if inventory cap has been reached
				currItem.quantity = Mathf.Clamp(currItem.quantity, 0, currItem.maxQuantity);
				qtEdited = qtEdited - currItem.quantity;
				HandleOnInventoryItemRemoved(currItem);
				LogUtils.LogDebug(this.GetType().ToString(), "Removed item from Inventory (x"+ qtEdited +"): " + currItem.itemName);
				successfullyRemoved = true;
			} else {
				LogUtils.LogDebug(this.gameObject.GetType().ToString(), "Could not remove " + currItem.itemName + ", min quantity reached");
			}
		}
		return successfullyRemoved;
	}

	/// <summary>
	/// Removes all from inventory.
	/// </summary>
	public void RemoveAllFromInventory(){
		if(this.mCurrInventoryMap == null){
			LoadInventoryData();
		}
		// RemoveFromInventory changes only the item objects, never the dictionary, so enumerating
		// Values stays valid. Every entry ends at quantity 0.
		foreach(InventoryItem item in this.mCurrInventoryMap.Values){
			RemoveFromInventory(item.id, item.quantity);
		}
	}
	#endregion

	#region Accessors/Mutators
	// Get the current list of player's Inventory items
	public Dictionary<long, InventoryItem> GetItems(){
		// Returns the live map, so changes made by callers bypass the events.
		return this.mCurrInventoryMap;
	}

	// Get the player's Inventory item, null is returned if non existent
	public InventoryItem GetItem(long id){
		if (this.mCurrInventoryMap.ContainsKey (id)) {
			return mCurrInventoryMap [id];
		}

		return null;
	}

	// Get the player's Inventory item, null is returned if non existent
	public InventoryItem GetItem(string itemName){

		// Returns the first exact, case-sensitive name match. An entry at quantity 0 is still
		// returned.
		foreach(InventoryItem item in this.mCurrInventoryMap.Values){
			if(item.itemName.Equals(itemName)){
				return item;
			}
		}
		return null;
	}

	//Get an inventory item by name and a min quantity, null if nothing corresponds to parameters
	public InventoryItem GetItemWithMinQuantity(string itemName, int minQuantity){
		#region Exceptions
		if(itemName == null){
			return null;
		}
		#endregion
		foreach(InventoryItem item in this.mCurrInventoryMap.Values){
			if(item.itemName.Equals(itemName) && item.quantity >= minQuantity){
				return item;
			}
		}
		return null;
	}
		
	//Return the List of player's Inventory Item from a specific Item Type
	public Dictionary<long, InventoryItem> GetItemsByCategory(string category){
		#region Exceptions
		if (string.IsNullOrEmpty(category)) {
			return null;
		}
		#endregion

		Dictionary<long, InventoryItem> inventoryItemListByCategory = new Dictionary<long, InventoryItem> ();
		foreach(InventoryItem item in mCurrInventoryMap.Values){
			if (item.category.Equals(category)) {
				inventoryItemListByCategory.Add (item.id, mCurrInventoryMap[item.id]);
			}
		}
		return inventoryItemListByCategory;
	}

	//Return all the items from the given book
	public Dictionary<long, InventoryItem> GetItemsByBook(string bookId){
		#region Exceptions
		if (string.IsNullOrEmpty(bookId)) {
			return null;
		}
		#endregion

		Dictionary<long, InventoryItem> inventoryItemListByBookId = new Dictionary<long, InventoryItem> ();
		foreach(InventoryItem item in mCurrInventoryMap.Values){
			if (item.bookId.Equals(bookId)) {
				inventoryItemListByBookId.Add (item.id, item);
			}
		}
		return inventoryItemListByBookId;
	}

	// Get the current list of all Inventory Item Presets, return value can't be null 
	public Dictionary<long, InventoryItemPresets> GetPresets(){
		return mInventoryPresetsMap;
	}

	//Check if an inventory item's preset exists
	public bool IsItemInPresets(long itemId){
		return mInventoryPresetsMap.ContainsKey (itemId);
	}

	//Return the List of player's Inventory Item Presets from a specific Item Type
	public Dictionary<long, InventoryItemPresets> GetPresetsByCategory(string category){
		#region Exceptions
		if (string.IsNullOrEmpty(category)) {
			return null;
		}
		#endregion

		Dictionary<long, InventoryItemPresets> inventoryItemPresetsListByCategory = new Dictionary<long, InventoryItemPresets> ();
		foreach(InventoryItemPresets itemPresets in mInventoryPresetsMap.Values){
			if (itemPresets.category.Equals(category)) {
				inventoryItemPresetsListByCategory.Add (itemPresets.id, mInventoryPresetsMap[itemPresets.id]);
			}
		}
		return inventoryItemPresetsListByCategory;
	} 

	// Get the player's Inventory ItemPresets, null is returned if non existent
	public InventoryItemPresets GetItemPresets(long id){
		if (mInventoryPresetsMap.ContainsKey (id)) {
			return mInventoryPresetsMap [id];
		}

		return null; // could not retrieve item presets
	}

	// Get the player's Inventory ItemPresets, null is returned if non existent
	public InventoryItemPresets GetItemPresets(string itemName){
		#region Exceptions
		if (string.IsNullOrEmpty (itemName)) {
			return null;
		}
		#endregion

		foreach (InventoryItemPresets item in mInventoryPresetsMap.Values) {
			if (item.itemName.Equals (itemName)) {
				return item;
			}
		}
		return null;
	}

	// Get the player's inventory item quantity, 0 default return value if not found
	public int GetItemQuantity(long id){
		if (mCurrInventoryMap.ContainsKey (id)) {
			return mCurrInventoryMap [id].quantity;
		}
		return 0;
	}

	// Get the player's inventory item quantity, 0 default return value if not found
	public int GetItemQuantity(string itemName){
		// Missing items and zero-quantity items both read as 0.
		InventoryItem item = GetItem (itemName);
		if (item != null) {
			return item.quantity;
		}
		return 0;
	}

	// Get the player's inventory MaxItemQuantity, 0 default return value if not found
	public int GetMaxItemQuantity(long id){
		if (mInventoryPresetsMap.ContainsKey (id)) {
			return mInventoryPresetsMap [id].maxQuantity;
		}
		return 0;
	}

	// Check if player's has the needed amount of an object
	public bool IsObjectQuantityReached(long itemId){
		// An item that is not owned counts as not reached.
		bool quantityReached = false;
		if (mCurrInventoryMap != null && mCurrInventoryMap.ContainsKey (itemId)) {
			InventoryItem item = mCurrInventoryMap [itemId];
			// Check if item has reached the limit
			if (item.quantity >= item.maxQuantity) {
				quantityReached = true;
			}
		}
		return quantityReached;
	}

	/// <summary>
	/// Gets the item UI texture.
	/// </summary>
	/// <returns>The item last saved or preconfigured texture in presets.</returns>
	/// <param name="itemId">Item identifier.</param>
	public string GetItemUITexture(long itemId){
		// The owned item's texture wins, then the preset path, otherwise null.
		if(this.mCurrInventoryMap == null){
			LoadInventoryData();
		}
		if (mCurrInventoryMap.ContainsKey (itemId)) {
			return mCurrInventoryMap[itemId].uiTexture;
		}else if(mInventoryPresetsMap.ContainsKey(itemId)){
			return mInventoryPresetsMap[itemId].uiTexturePath;
		}
		return null;
	}

	//Open a chest and remove it from inventary and add content id (returns true if operation success)
	public bool OpenChest(long chestId){
		// The key is taken first. A chestId of 0 or less returns true with nothing added. If the
		// add fails, the key is still gone and false is returned.
		bool success = RemoveFromInventory (InventoryItemConstants.KEY_ID, 1);

		if (success) {
			if (chestId > 0) {
				success = AddToInventory (chestId, 1);
			}
		}
		return success;
	}

	private void HandleOnInventoryChanged(){
		if (InventoryManager.onInventoryChanged != null) {
			// Subscribers get the live map, not a copy.
			InventoryManager.onInventoryChanged (this.mCurrInventoryMap);
		}
	}

	private void HandleOnInventoryItemAdded(InventoryItem item){
		if (InventoryManager.onInventoryItemAdded != null) {
			InventoryManager.onInventoryItemAdded (item);
		}
	}

	private void HandleOnInventoryItemAlreadyOwned(InventoryItem item){
		if (InventoryManager.onInventoryItemAlreadyOwned != null) {
			InventoryManager.onInventoryItemAlreadyOwned (item);
		}
	}

	private void HandleOnInventoryItemRemoved(InventoryItem item){
		if (InventoryManager.onInventoryItemRemoved != null) {
			InventoryManager.onInventoryItemRemoved (item);
		}
	}
	#endregion
}
