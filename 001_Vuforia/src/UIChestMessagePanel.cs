/*
 * A chest variant of the message panel. The caller sets the chest id and whether the yes/no
 * buttons show. "No" clears the id and hides the panel, and "yes" opens the chest only when the id
 * is positive. While the buttons are shown, eventImage stops receiving raycasts.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIChestMessagePanel : UIMessagePanel {
	
	[SerializeField] private GameObject buttonLayer;
	[SerializeField] private Button noButton;
	[SerializeField] private Button yesButton;
	[SerializeField] private Image eventImage;

	private long mChestId;

	void Start () {
		if (noButton) {
			noButton.onClick.AddListener(
				() => { 
					mChestId = -1;
					Show(false); 
				}
			);
		}
		
		if (yesButton) {
			yesButton.onClick.AddListener(
				() => { 
					//This should usually pass
					if (mChestId > 0) {

						InventoryManager.Instance.OpenChest (mChestId);
					}
					
				}
			);
		}		
	}

	public void SetChestId (long chestId) {
		mChestId = chestId;
	}

	public void ShowButtons (bool show) {
		if (buttonLayer) {
			buttonLayer.SetActive (show);
		}

		if(eventImage){
			//Disable it if buttons exists
			eventImage.raycastTarget = !show;
		}
	}
}
