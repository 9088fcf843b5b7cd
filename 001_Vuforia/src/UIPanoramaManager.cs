/*
 * Shows panorama-scene messages in one UIMessagePanel. A welcome text appears the first time the
 * scene starts, and a level-specific text appears whenever PanoramaCameraController raises
 * onLevelLocked. Both paths go through ShowMessagePanelDelayed, which closes an already open panel
 * before showing the new text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIPanoramaManager: MonoBehaviour {

	[SerializeField]
	private UIMessagePanel msgPanel;

	public static readonly string WELCOME_MSG_STR_ID = "panorama_welcome_msg";
	public static readonly int WELCOME_MSG_MAX_DISPLAY_COUNT = 1;

	void OnEnable() {
		PanoramaCameraController.onLevelLocked +=  HandleOnLevelLocked;
	}
	
	void OnDisable() {
		PanoramaCameraController.onLevelLocked -=  HandleOnLevelLocked;
	}

	// Use this for initialization
	void Start () {
		// The display count is kept in PlayerPrefs under the same string as WELCOME_MSG_STR_ID;
		// with a maximum of 1, the welcome appears only on the first start.
		int displayAnimCount = PlayerPrefs.GetInt (UIPanoramaManager.WELCOME_MSG_STR_ID, 0);
		if (displayAnimCount < WELCOME_MSG_MAX_DISPLAY_COUNT) {
			string textStr= TextesManager.LoadTexte ("panorama000");
			StartCoroutine(ShowMessagePanelDelayed(msgPanel, null, null, textStr));
			PlayerPrefs.SetInt (UIPanoramaManager.WELCOME_MSG_STR_ID, ++displayAnimCount);
		}
	}

	void HandleOnLevelLocked (LoadingManager.Level level, bool occupied) {
		string textStrId = null;
		// Levels not listed leave textStrId null, and nothing is shown for them. For the last four
		// levels, the occupied flag picks between two texts.
		switch (level) {
			case LoadingManager.Level.JARDIN:
				textStrId = "panorama002";
				break;
			case LoadingManager.Level.PUITS:
				textStrId = "panorama003";
				break;
			case LoadingManager.Level.LAC:
				textStrId = "panorama004";
				break;
			case LoadingManager.Level.GROTTE:
			case LoadingManager.Level.ARBRE:
			case LoadingManager.Level.CHEMIN:
			case LoadingManager.Level.ILE:
				if (occupied) {
					textStrId = "panorama005";
				}
				else {
					textStrId = "panorama001";
				}
				break;
		}
		if (!string.IsNullOrEmpty (textStrId)) {
			string textStr= TextesManager.LoadTexte (textStrId);
			StartCoroutine(ShowMessagePanelDelayed(msgPanel, null, null, textStr));
		}
	}

	/// <summary>
	/// The msgPanel parameter shadows the field, while HideVisiblePanels checks the field.
	/// </summary>
	IEnumerator ShowMessagePanelDelayed(UIMessagePanel msgPanel, Sprite itemSprite, Sprite backgroundSprite, string textStr) {
		if (!msgPanel) {
			yield break;
		}
		msgPanel.gameObject.SetActive (true);
		// When a panel was open, waiting one frame plus 0.5 s lets it close before the text and
		// sprites are replaced.
		if (HideVisiblePanels ()) {
			float waitForAudioEndCloseLength = 0.5f;
			yield return new WaitForEndOfFrame ();// wait for end of frame to get right panel length
			yield return new WaitForSeconds (waitForAudioEndCloseLength);
		}
		if (!string.IsNullOrEmpty (textStr)) {
			Text textComp = msgPanel.GetComponentInChildren<Text> ();
			if (textComp) {
				textComp.text = textStr;
			}
		}
		// Every caller here passes null for both sprites.
		msgPanel.SetItemSprite(itemSprite);
		msgPanel.SetBackgroundSprite(backgroundSprite);
		msgPanel.Show(true);
		yield return null;
	}

	public void HidePanel(UIMessagePanel msgPanel){
		msgPanel.Show(false);
	}

	private bool HideVisiblePanels(){
		bool wasVisible = false;
		if (msgPanel.isShown) {
			msgPanel.Show(false);
			wasVisible = true;
		}
		return wasVisible;
	}
}
