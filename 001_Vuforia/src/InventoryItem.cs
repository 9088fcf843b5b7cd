/*
 * Holds one inventory item's data, filled either field by field, from just an id and quantity, or
 * from an InventoryItemPresets object, and prints it as a readable multi-line block.
 */
using UnityEngine;


public class InventoryItem {
	public long id;
	public long inventoryId;
	public string bookId;
	public string itemName;
	public string category;
	public int effect;
	public bool isReusable;
	/// <summary>
	/// Starts at 1, so any constructor that doesn't set quantity (the presets and empty ones)
	/// yields a single item.
	/// </summary>
	public int quantity = 1;
	public int maxQuantity;
	public int reusableTime;
	public string uiTexture;

	/// <summary>
	/// Leaves bookId null.
	/// </summary>
	public InventoryItem(long id, long inventoryId, string itemName, string category, int effect, bool reusable, int quantity, int maxQuantity, int reusableTime, string uiTexture) {
		this.id = id;
		this.inventoryId = inventoryId;
		this.itemName = itemName;
		this.category = category;
		this.effect = effect;
		this.isReusable = reusable;
		this.quantity = quantity;
		this.maxQuantity = maxQuantity;
		this.reusableTime = reusableTime;
		this.uiTexture = uiTexture;
	}
	/// <summary>
	/// Only id and quantity are set; strings stay null, other numbers zero, isReusable false.
	/// </summary>
	public InventoryItem(long id, int quantity) {
		this.id = id;
		this.quantity = quantity;
	}

	/// <summary>
	/// Copies preset fields but not quantity (stays 1) or reusableTime (stays 0).
	/// </summary>
	public InventoryItem(InventoryItemPresets presets) {
		this.id = presets.id;
		this.itemName = presets.itemName;
		this.bookId = presets.bookId;
		this.inventoryId = presets.inventoryId;
		this.category = presets.category;
		this.effect = presets.effect;
		this.isReusable = presets.isReusable;
		this.maxQuantity = presets.maxQuantity;
		this.uiTexture = presets.uiTexturePath;
	}

	public InventoryItem(){}

	/// <summary>
	/// Leaves out bookId and reusableTime; null strings print as empty text.
	/// </summary>
	public override string ToString() {
		return "\nITEM: " + this.itemName 
		+ "\n  id: " + this.id 
		+ "\n  inventory id: " + this.inventoryId
		+ "\n  category: " + this.category 
		+ "\n  effect: " + this.effect 
		+ "\n  quantity: " + this.quantity 
		+ "\n  max quantity: " + this.maxQuantity 
		+ "\n  reusable: " + (this.isReusable? "true" : "false")
		+ "\n  UI texture: " + this.uiTexture + "\n";
	}
}
