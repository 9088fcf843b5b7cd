/*
 * A welcome panel with two pages. The first page offers unlock or later; the second lets the
 * player pick tetroks to evolve, then confirm or cancel. Picks are recorded in unlockedTetroks so
 * that Cancel can downgrade them. OK saves the characters and rebuilds the scene menu's character
 * list. Each tetrok button's GameObject name must match a character id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIWelcomeMessagePanel: UIMessagePanel {

	[SerializeField]
	private Animator pageAnimator;
	[SerializeField]
	private Button unlockButton;
	[SerializeField]
	private Button laterButton;
	[SerializeField]
	private Button cancelButton;
	[SerializeField]
	private Button okButton;
	[SerializeField]
	private SceneMenu sceneMenu;
	[SerializeField]
	private Text selectTetrokText;
	[SerializeField]
	private Button[] tetrokButtons;

	/// <summary>
	/// Holds the ids evolved since the panel was last hidden. HidePanel clears it, so Cancel has to
	/// run first, as the cancel button does.
	/// </summary>
	private List<string> unlockedTetroks = new List<string>(3);

	private static readonly string SELECT_MSG_STR_ID = "main_welcome_msg_selection";

	void Start () {

		if (selectTetrokText) {
			selectTetrokText.text = TextesManager.LoadTexte (SELECT_MSG_STR_ID);
		}

		if (unlockButton) {
			unlockButton.onClick.AddListener(()=>{
				// "show" plays the page transition; ShowNextPage uses "show_immediate" instead,
				// and HidePanel resets both.
				pageAnimator.SetBool("show", true);
			});
		}

		if (laterButton) {
			laterButton.onClick.AddListener(()=>{
				HidePanel();
			});
		}

		if (cancelButton) {
			cancelButton.onClick.AddListener(()=>{
				Cancel();
				HidePanel();
			});
		}
		
		if (okButton) {
			okButton.onClick.AddListener(()=>{
				CharactersManager.SaveCharacters();
				HidePanel();
				if (sceneMenu) {
					sceneMenu.ClearCharactersMenu();
					sceneMenu.InstantiateCharacters();
				}
			});
		}

		for (int i = 0; i < tetrokButtons.Length; i++) {
			// The name is copied into a loop-local so each listener keeps its own button's name.
			string tetrokName = tetrokButtons[i].name;
			tetrokButtons[i].onClick.AddListener(()=>{
				CharactersItem character = CharactersManager.RecupCharacter(tetrokName);
				if (character == null) {
					return;
				}
				// Only characters still at evolution 0 are evolved and recorded, so repeat clicks
				// add no duplicates.
				if (character.evolution == 0) {
					CharactersManager.EvolCharacter(character.id);
					unlockedTetroks.Add(character.id);
				}
				Refresh();
			});
		}

		Refresh ();
	}

	public void ShowNextPage(){
		if (pageAnimator) {
			pageAnimator.SetBool("show_immediate", true);
		}
	}

	private void HidePanel(){
		Show(false);
		if (pageAnimator) {
			pageAnimator.SetBool("show", false);
			pageAnimator.SetBool("show_immediate", false);
		}
		Refresh ();
		unlockedTetroks.Clear ();
	}

	public void Refresh(){
		CharactersItem character;
		for (int i = 0; i < tetrokButtons.Length; i++) {
			character = CharactersManager.RecupCharacter(tetrokButtons[i].name);
			if (character == null) {
				continue;
			}
			// A button stays clickable only while its character has not evolved; a missing
			// character leaves the button unchanged.
			tetrokButtons[i].interactable = character.evolution == 0;
		}
	}

	public void Cancel(){
		for (int i = 0; i < unlockedTetroks.Count; i++) {
			CharactersManager.DowngradeCharacterLevel(unlockedTetroks[i]);
		}
	}
}
