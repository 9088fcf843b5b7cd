/*
 * Serializable records written and read with BinaryFormatter; each InventorySaveData stamps its
 * creation time in ticks, and each item keeps only its id and quantity.
 */
using System;
using System.Collections.Generic;

#region Save Classes

[Serializable()]
public class InventorySaveData{

	public long lastSaveTime {get; private set;}
	public List<InventoryItemSaveData> itemList;

	public InventorySaveData(){
		this.lastSaveTime = System.DateTime.Now.Ticks;
	}
}

[Serializable()]
public class InventoryItemSaveData {
	
	public long id;
	public int quantity;
	
	public InventoryItemSaveData(long id, int quantity){
		this.id = id;
		this.quantity = quantity;
	}
}
#endregion
