/*
 * One button in the debug grid for a character, stored by its id. A click evolves or downgrades
 * the character through CharactersManager depending on the mode set by SetMode. Refresh then looks
 * the character up again to show its evolution, set the colour and enable or disable the button.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class UIDebugTetrokItem : MonoBehaviour
{
	bool isDeleteMode = false;

	string mCurrentId;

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
	Text levelText;

	[SerializeField]
	Text nameText;
		
	void Awake()
	{
		mButton = GetComponent<Button>();
		if(mButton)
		{
			mButton.onClick.AddListener(() => 
			{
				if(!isDeleteMode)
				{
					CharactersManager.EvolCharacter(mCurrentId);
				}
				else
				{
					CharactersManager.DowngradeCharacterLevel(mCurrentId);
				}

				Refresh();
			});
		}
	}

	public void SetupItem(CharactersItem characterItem)
	{
		mCurrentId = characterItem.id;

		SetImage(characterItem.uiTexture);
		int levelCount = (int)characterItem.level;
		SetTetrokName(characterItem.itemName);
		SetTetrokLevel(characterItem.evolution);

		Refresh();
	}
	
	public void SetImage(string texturePath)
	{
		string extension = Path.GetExtension (texturePath);
		// Strips the extension, because Resources.Load expects a path without one.
		texturePath = texturePath.Replace(extension, string.Empty);
		
		Sprite itemSprite = Resources.Load<Sprite>(texturePath);
		
		if(itemImage)
		{
			itemImage.sprite = itemSprite;
		}
	}
	
	public void SetTetrokLevel(int level)
	{
		if(levelText)
		{
			levelText.text = string.Empty + level;
		}
	}

	public void SetTetrokName(string tetrokName)
	{
		if(nameText)
		{
			nameText.text = tetrokName;
		}
	}
	
	public void Refresh()
	{
		CharactersItem mCharacter = CharactersManager.RecupCharacter(mCurrentId);
		// A character missing from CharactersManager counts as evolution 0, so it can be added but
		// not removed.
		int count = (mCharacter == null) ? 0 : mCharacter.evolution;
		// Evolution caps at 4 here, so add mode greys the button at 4 and delete mode greys it at
		// 0.
		int max = 4;
		SetTetrokLevel(count);
		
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
				bgImage.color = (count < max) ? addBgColor : disabledBgColor;
			}
			if(mButton)
			{
				mButton.interactable = (count < max);	
			}
		}
	}
	
	public void SetMode(bool deleteMode)
	{
		isDeleteMode = deleteMode;
		Refresh();
	}
}
