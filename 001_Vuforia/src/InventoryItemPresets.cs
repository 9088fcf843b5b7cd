/*
 * Serializable description of one item kind: ids, name, category, effect code, reuse flag, stack
 * limit and texture path. The parameterless constructor lets XmlSerializer create instances; the
 * other two set or copy every field except uiTexture.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class InventoryItemPresets{
	public long id;
	public long inventoryId;
	public string bookId;
	public string itemName;
	public string category;
	public int effect;
	public bool isReusable;
	//default value
	public int maxQuantity=1;
	public string uiTexturePath;
	/// <summary>
	/// Kept out of both XML and Unity serialization, so only uiTexturePath is stored.
	/// </summary>
	[XmlIgnore] //To skip serialization of objects that are not supported by the XmlSerializer
    [System.NonSerialized] 
	public Texture2D uiTexture;
	
	public InventoryItemPresets() {
	}

	public InventoryItemPresets(long id, long inventoryId, string bookId, string itemName, string category, int effect, bool isReusable, int maxQuantity, string uiTexturePath) {
		this.id=id;
		this.inventoryId = inventoryId;
		this.bookId = bookId;
        this.itemName = itemName;
        this.category = category;
        this.effect = effect;
		this.isReusable = isReusable;
        this.maxQuantity = maxQuantity;
		this.uiTexturePath = uiTexturePath;
    }

	public InventoryItemPresets(InventoryItemPresets presets) {
		this.id= presets.id;
        this.inventoryId = presets.inventoryId;
		this.bookId = presets.bookId;
        this.itemName = presets.itemName;
        this.category = presets.category;
        this.effect = presets.effect;
		this.isReusable = presets.isReusable;
		this.maxQuantity = presets.maxQuantity;
		this.uiTexturePath = presets.uiTexturePath;
    }
}
