/*
 * Runs the main-menu welcome flow: a one-time welcome message after a short delay, and a button
 * that reopens the welcome panel at its unlock text. The button's state follows every
 * UIMessagePanel visibility change through a handler kept in a field. The button disappears once
 * all three tetroks have evolved. Show counts for the welcome and unlock messages are kept in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIWelcomeManager: MonoBehaviour {

	[SerializeField]
	private UIWelcomeMessagePanel welcomeMsgPanel;
	[SerializeField]
	private GameObject welcomeMainMsgPanel;
	[SerializeField]
	private Button showWelcomeBtn;

	private static readonly string WELCOME_MSG_STR_ID = "main_welcome_msg_once";
	private static readonly string UNLOCK_MSG_STR_ID = "main_welcome_msg_unlock";
	public static readonly string WELCOME_MSG_PREF = "MainWelcomeMessage";
	public static readonly int WELCOME_MSG_MAX_DISPLAY_COUNT = 1;
	public static readonly string UNLOCK_NOBOOK_MSG_PREF = "UnlockNoBooksMessage";
	public static readonly int UNLOCK_NOBOOK_MSG_PREF_MAX = 3;

	/// <summary>
	/// These ids are passed to CharactersManager.RecupCharacter; HasAllTetrok needs all three to
	/// have evolved.
	/// </summary>
	private static string[] tetrokIds = new string[3]{"cyclopass","narborok","kryzelyf"};

	private UIMessagePanel.VisibilityChangedDelegate mVisibilityHandler;

	void Start () {
		int displayAnimCount = PlayerPrefs.GetInt (WELCOME_MSG_PREF, 0);

		if (showWelcomeBtn) {
			// On the very first start the welcome is about to open, so the button starts disabled;
			// the visibility handler enables it once a panel closes.
			if (displayAnimCount == 0) {
				showWelcomeBtn.interactable = false;
			}
			if (HasAllTetrok ()) {
				showWelcomeBtn.gameObject.SetActive (false);
			}
			showWelcomeBtn.onClick.AddListener (() => {
				int unlockKeyDisplayCount = PlayerPrefs.GetInt (UNLOCK_NOBOOK_MSG_PREF, 0);
				// Example: stored counts 0, 1 and 2 open the first page and are saved as 1, 2 and
				// 3. From 3 on, the panel opens directly on its second page and the count stops
				// growing.
				ShowMessagePanel (welcomeMsgPanel, UNLOCK_MSG_STR_ID, unlockKeyDisplayCount >= UNLOCK_NOBOOK_MSG_PREF_MAX);
				if (unlockKeyDisplayCount < UNLOCK_NOBOOK_MSG_PREF_MAX) {
					PlayerPrefs.SetInt (UNLOCK_NOBOOK_MSG_PREF, ++unlockKeyDisplayCount);
				}
			});
		}

		// The event is static and raised for any UIMessagePanel, so any panel becoming visible
		// disables the button.
		mVisibilityHandler = delegate(bool isVisible) {
			if (!showWelcomeBtn) {
				return;
			}
			if (isVisible){
				showWelcomeBtn.interactable = false;
			}
			else if (HasAllTetrok ()) {
				showWelcomeBtn.gameObject.SetActive (false);
			} else {
				showWelcomeBtn.interactable = true;
			}
		};
		UIMessagePanel.onVisibilityChanged += mVisibilityHandler;

		if (displayAnimCount < WELCOME_MSG_MAX_DISPLAY_COUNT) {
			StartCoroutine (ShowPanelDelayed (welcomeMsgPanel, WELCOME_MSG_STR_ID));
			PlayerPrefs.SetInt (WELCOME_MSG_PREF, ++displayAnimCount);
		}
	}

	// The handler goes with this manager, so handlers don't pile up on the static event.
	void OnDestroy () {
		UIMessagePanel.onVisibilityChanged -= mVisibilityHandler;
	}

	IEnumerator ShowPanelDelayed(UIWelcomeMessagePanel msgPanel, string textId){
		yield return new WaitForSeconds (0.7f);
		ShowMessagePanel (msgPanel, textId, false);
	}

	public void ShowMessagePanel(UIWelcomeMessagePanel msgPanel, string textId, bool lastPage = false){
		string textStr = TextesManager.LoadTexte (textId);
		if (!msgPanel) {
			return;
		}
		// An empty text leaves the panel's current text in place.
		if (!string.IsNullOrEmpty(textStr)) {
			msgPanel.SetText(textStr);
		}
		// On the last page the main message object is hidden, and ShowNextPage sets the animator
		// to jump to that page.
		if (welcomeMainMsgPanel != null) {
			welcomeMainMsgPanel.SetActive (!lastPage);
		}
		if (lastPage) {
			msgPanel.ShowNextPage();
		}
		msgPanel.Show(true);
	}

	public void HidePanel(UIMessagePanel msgPanel){
		msgPanel.Show(false);
	}

	private bool HasAllTetrok() {
		CharactersItem character;
		int validCount = 0;
		for (int i = 0; i < tetrokIds.Length; i++) {
			character = CharactersManager.RecupCharacter (tetrokIds[i]);
			if (character != null) {
				if (character.evolution > 0) {
					validCount++;
				}
			}
		}
		// Characters that are missing or still at evolution 0 do not count.
		return validCount >= 3;
	}
}
