/*
 * Holds slot and UI item prefabs, plus a string-keyed map of character items.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class CharactersUILoader : MonoBehaviour
{

	public InventorySlot slotPrefab;
    public Transform uiItemPrefab;

	private Dictionary<string, CharactersItem> mCharactersItemMap;
}
