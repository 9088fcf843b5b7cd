/*
 * A message panel whose visibility comes from an Animator "show" bool, mirrored in isShown. Every
 * change is broadcast through a static event. Callers set the text and item image, and a null
 * background sprite hides the background image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessagePanel : MonoBehaviour {

	// Specify a delegate type
	public delegate void VisibilityChangedDelegate (bool isVisible);
	
	// Declare an event based on the delegate
	public static event VisibilityChangedDelegate onVisibilityChanged;

	private Animator mAnimator;
	private Text mMsgText;
	[SerializeField] private Image itemImage;
	[SerializeField] private Image backgroundImage;

	public bool isShown;

	void Awake () {
		mAnimator = GetComponent<Animator>();
		mMsgText = GetComponentInChildren<Text> ();
	}

	public void SetText (string msgStr) {
		if(mMsgText){
			mMsgText.text = msgStr;
		}
	}

	public void SetItemSprite (Sprite sprite) {
		if (itemImage != null && sprite != null) {
			itemImage.sprite = sprite;
		}
	}

	public void SetBackgroundSprite (Sprite sprite) {
		if (backgroundImage != null) {
			backgroundImage.sprite = sprite;
			backgroundImage.enabled = (sprite == null)? false : true;
		}
	}

	/// <summary>
	/// Without an Animator this does nothing. Hiding a panel that is not shown returns early with
	/// no event, but showing always fires the event, even when the panel is already shown.
	/// </summary>
	public void Show(bool show) {
		if(mAnimator){
			if(!show && !isShown){
				return;
			}

			mAnimator.SetBool("show", show);
			isShown = show;

			if (onVisibilityChanged != null) {
				
				onVisibilityChanged (show);
			}
		}
	}
}
