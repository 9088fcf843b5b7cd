/*
 * A toggle button for a UIMenuButtons group. Each click flips isOpened and sets this Animator's
 * "open" bool. It then either activates the group, whose OnEnable plays the show animation, or
 * calls HideButtons. The button is disabled on each click and enabled again when the group raises
 * OnAnimationFinished, so clicks cannot overlap the animations.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOpenButtonsMenu : MonoBehaviour {

	[SerializeField]
	private UIMenuButtons buttonGroup;
	private Animator animator;
	private Button button;

	private bool isOpened;

	void Start () {
		
		animator = GetComponent<Animator> ();
		button = GetComponent<Button> ();
		
		if (button) {
			
			button.onClick.AddListener (
				() => { 
					HandleButtonClick ();
				}
			);
		}
	}

	void OnEnable () {

		UIMenuButtons.OnAnimationFinished += HandleOnAnimationFinished;
	}

	void OnDisable () {

		UIMenuButtons.OnAnimationFinished -= HandleOnAnimationFinished;
	}

	private void HandleOnAnimationFinished () {
	
		if (button) {
			button.enabled = true;
		}

	}

	private void HandleButtonClick () {

		isOpened = !isOpened;
		
		button.enabled = false;
		
		if (animator) {
			animator.SetBool ("open", isOpened);
		}
		
		if (buttonGroup) {
			
			if (isOpened) {
				buttonGroup.gameObject.SetActive(true);
			} else {
				buttonGroup.HideButtons();
			}
		}
	}
}
