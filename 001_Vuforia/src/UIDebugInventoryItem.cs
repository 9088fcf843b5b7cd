/*
 * One button in the debug inventory grid, bound to an inventory preset. A click adds or removes
 * one unit through InventoryManager depending on the delete-mode flag set by SetMode. Refresh then
 * rereads the quantity to update the count label, the background colour and whether the button can
 * be pressed. SetupItem must run before any click or Refresh, as both read the preset.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class UIDebugInventoryItem : MonoBehaviour 
{
	bool isDeleteMode = false;

	InventoryItemPresets mCurrentItem;

	Button mButton;

	[SerializeField]
	Color addBgColor;

	[SerializeField]
	Color removeBgColor;

	[SerializeField]
	Color disabledBgColor;

	[SerializeField]
	Image bgImage;

	[SerializeField]
	Image itemImage;

	[SerializeField]
	Text countText;

	[SerializeField]
	Text bookText;

	void Awake()
	{
		mButton = GetComponent<Button>();
		if(mButton)
		{
			mButton.onClick.AddListener(() => 
			{
				if(!isDeleteMode)
				{
					InventoryManager.Instance.AddToInventory(mCurrentItem.id, 1);
				}
				else
				{
					InventoryManager.Instance.RemoveFromInventory(mCurrentItem.id, 1);
					
					// Removing also clears the stored message preference keyed by this item's
					// inventoryId, if one exists.
					if(PlayerPrefs.HasKey(ARUIManager.ITEM_MSG_PREF + mCurrentItem.inventoryId))
					{
						PlayerPrefs.DeleteKey(ARUIManager.ITEM_MSG_PREF + mCurrentItem.inventoryId);
					}
				}

				Refresh();
			});
		}
	}

	public void SetupItem(InventoryItemPresets itemPresets)
	{
		mCurrentItem = itemPresets;

		SetImage(itemPresets.uiTexturePath);
		int count = InventoryManager.Instance.GetItemQuantity(itemPresets.id);
		SetObjectCount(count);

		SetBook(itemPresets.bookId);
		
		Refresh();
	}

	public void SetImage(string texturePath)
	{
		string extension = Path.GetExtension (texturePath);
		// Resources.Load takes a path without an extension, so Icons/Sword.png becomes
		// Icons/Sword.
		texturePath = texturePath.Replace(extension, string.Empty);

		Sprite itemSprite = Resources.Load<Sprite>(texturePath);

		if(itemImage)
		{
			itemImage.sprite = itemSprite;
		}
	}

	public void SetObjectCount(int count)
	{
		if(countText)
		{
			countText.text = string.Empty + count;
		}
	}

	public void SetBook(string bookId)
	{
		if(bookText)
		{
			bookText.text = "id: " + mCurrentItem.id + "\n" + bookId;
		}
	}

	public void Refresh()
	{
		int count = InventoryManager.Instance.GetItemQuantity(mCurrentItem.id);
		SetObjectCount(count);

		// Delete needs at least one unit, while add is allowed only while count is below
		// maxQuantity; for example, 3 of 3 greys the button in add mode.
		if(isDeleteMode)
		{
			if(bgImage)
			{
				bgImage.color = (count > 0) ? removeBgColor : disabledBgColor;
			}
			if(mButton)
			{
				mButton.interactable = (count > 0);	
			}
		}
		else
		{
			if(bgImage)
			{
				bgImage.color = (count < mCurrentItem.maxQuantity) ? addBgColor : disabledBgColor;
			}
			if(mButton)
			{
				mButton.interactable = (count < mCurrentItem.maxQuantity);	
			}
		}
	}

	public void SetMode(bool deleteMode)
	{
		isDeleteMode = deleteMode;
		Refresh();
	}
}
