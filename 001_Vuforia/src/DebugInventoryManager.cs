/*
 * Debug panel that lists each character and each inventory preset as a button in a grid, for
 * adding or removing them by hand. A single mode flag, flipped by the mode button, is pushed to
 * every widget so their clicks either add or remove. The all button then adds or wipes everything
 * in bulk and refreshes each widget, and the save button writes inventory and characters to
 * storage. The grid is built 1.5 seconds after Start, so the two maps stay empty until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;

public class DebugInventoryManager : MonoBehaviour 
{
	string INVENTORY_DATA_FILE;

	InventoryManager mInventoryMngr;

	bool isDeleteMode = false;

	Animator mAnimator;

	[SerializeField]
	RectTransform gridLayout;

	[SerializeField]
	Button modeButton;

	[SerializeField]
	Text modeText;

	[SerializeField]
	Button allButton;

	[SerializeField]
	Button saveButton;

	[SerializeField]
	Button closeButton;

	[SerializeField]
	ScrollRect scrollRect;

	[SerializeField]
	UIDebugInventoryItem debugItem;

	[SerializeField]
	UIDebugTetrokItem debugTetrok;

	Dictionary<string, UIDebugTetrokItem> mTetroksMap;
	Dictionary<long, UIDebugInventoryItem> mItemsMap;

	void Start()
	{
		INVENTORY_DATA_FILE = Application.persistentDataPath + "/inventoryInfo.dat";

		mAnimator = GetComponent<Animator>();

		// Keyed by character id and by preset id; Dictionary.Add throws if the same id appears
		// twice, so the source lists must hold unique ids.
		mTetroksMap = new Dictionary<string, UIDebugTetrokItem>();
		mItemsMap = new Dictionary<long, UIDebugInventoryItem>();

		if(modeButton)
		{
			modeButton.onClick.AddListener(() => 
			{
				SetMode();
			});
		}

		if(saveButton)
		{
			saveButton.onClick.AddListener(() => 
			{
				InventoryManager.Instance.PersistInventory();
				CharactersManager.SaveCharacters();
			});
		}

		if(allButton)
		{
			allButton.onClick.AddListener(() => 
			{
				// Delete mode also wipes every PlayerPrefs key, not just inventory data, before
				// the widgets refresh.
				if(isDeleteMode)
				{
					InventoryManager.Instance.RemoveAllFromInventory();
					CharactersManager.RemoveAllCharacters();
					PlayerPrefs.DeleteAll();
					RefreshAll();
				}
				else
				{
					InventoryManager.Instance.AddAllToInventory();
					CharactersManager.GetAllCharacters();
					RefreshAll();
				}
			});
		}

		StartCoroutine(InitDelayed());
	}

	IEnumerator InitDelayed()
	{
		yield return new WaitForSeconds(1.5f);

		InitInventoryPanel();
	}

	void InitInventoryPanel()
	{
		if(gridLayout)
		{
			for(int i = 0; i < CharactersManager.curCharactersItems.Count; i++)
			{
				if(gridLayout)
				{
					UIDebugTetrokItem tetrok = Instantiate(debugTetrok) as UIDebugTetrokItem;
					// Widgets are reset to unit scale after parenting, since SetParent keeps world
					// scale by default.
					tetrok.transform.SetParent(gridLayout.transform);
					tetrok.transform.localScale = Vector3.one;
					tetrok.SetupItem(CharactersManager.curCharactersItems[i]);
					mTetroksMap.Add(CharactersManager.curCharactersItems[i].id, tetrok);
					tetrok.SetMode(false);
				}
			}

			Dictionary<long, InventoryItemPresets> mPresets = InventoryManager.Instance.GetPresets();
			foreach(InventoryItemPresets ItemPresets in mPresets.Values)
			{
				if(gridLayout)
				{
					UIDebugInventoryItem item = Instantiate(debugItem) as UIDebugInventoryItem;
					item.transform.SetParent(gridLayout.transform);
					item.transform.localScale = Vector3.one;
					item.SetupItem(ItemPresets);
					mItemsMap.Add(ItemPresets.id, item);
					item.SetMode(false);
				}
			}
		}
	}

	void SetMode()
	{
		// Flips the shared flag, then pushes it to every widget; each widget then recomputes its
		// colour and clickability from its own count.
		isDeleteMode = !isDeleteMode;

		foreach(UIDebugInventoryItem item in mItemsMap.Values) 
		{
			item.SetMode(isDeleteMode);
		}

		foreach(UIDebugTetrokItem tetrok in mTetroksMap.Values) 
		{
			tetrok.SetMode(isDeleteMode);
		}

		if(modeText)
		{
			modeText.text = isDeleteMode ? "DELETE MODE" : "ADD MODE";
			modeText.color = isDeleteMode ? Color.red : Color.blue;
		}

		if(allButton)
		{
			Text tPreviewButtonText = allButton.GetComponentInChildren<Text>();
			if(tPreviewButtonText)
			{
				tPreviewButtonText.text = isDeleteMode ? "DELETE ALL" : "ADD ALL";
			}
		}
	}

	/// <summary>
	/// Called after bulk changes so that each widget rereads its quantity or evolution from the
	/// managers.
	/// </summary>
	void RefreshAll()
	{
		foreach(UIDebugInventoryItem item in mItemsMap.Values) 
		{
			item.Refresh();
		}

		foreach(UIDebugTetrokItem tetrok in mTetroksMap.Values) 
		{
			tetrok.Refresh();
		}
	}
}
