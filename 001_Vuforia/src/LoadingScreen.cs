/*
 * Drives a loading overlay. SetupLoadingScreen picks the AR or level sprites and activates it,
 * SetProgress sets the bar's target, and Show and Hide fade the CanvasGroup alpha with iTween.
 * iTween calls OnFadeUpdate on each tween step by method name. Only Hide's tween names
 * OnFadeComplete, which raises OnAnimationComplete, resets the progress and deactivates the
 * GameObject. While smooth mode is on, Update eases the bar toward mProgress with SmoothDamp.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {
	/*
	 * This script is for Loading screen
	*/
	[SerializeField] private GameObject loadingScreen;
	private CanvasGroup mCanvasGroup;
	[SerializeField] private Image imgLevel;
	
	[SerializeField] private Scrollbar progressBar;
	[SerializeField] private Image progressBarImage;

	[SerializeField] private Image backgroundImage;

	[SerializeField] private Sprite arBackgroundSprite;
	[SerializeField] private Sprite levelBackgroundSprite;

	[SerializeField] private Sprite arSprite;
	[SerializeField] private Sprite levelSprite;

	[SerializeField] private Sprite arProgressBarImage;
	[SerializeField] private Sprite levelProgressBarImage;

	private float mProgress;
	/// <summary>
	/// Added to every reported progress before clamping to 0..1. For example, 0.5 becomes 0.6 and
	/// 0.95 becomes 1.
	/// </summary>
	[SerializeField] private float progressDelta = 0.1f;
	/// <summary>
	/// Velocity state that SmoothDamp carries from frame to frame through the ref argument.
	/// </summary>
	private float mProgressVelocity;

	[SerializeField] private float smoothProgressTime = 0.3f;
	private bool smoothProgress;

	// Specify a delegate type
	public delegate void OnAnimationCompleteDelegate ();

	// Declare an event based on the delegate
	public static event OnAnimationCompleteDelegate OnAnimationComplete;

	/*
	 * =============== Unity Lifecycle START ================
	 */

	void Awake () {

		mCanvasGroup = GetComponent<CanvasGroup>();

		iTween.Init(gameObject);
		
		if (progressBar) {
			progressBar.size = 0f;
			mProgress = 0f;
		}
	}

	void Update () {

		if (smoothProgress && progressBar) {

			progressBar.size = Mathf.SmoothDamp(progressBar.size, mProgress,
			                                    ref mProgressVelocity, smoothProgressTime);
		}
	}

	/*
	 * =============== Unity Lifecycle END ================
	 */

	public void SetAlpha (float alpha) {

		if (mCanvasGroup != null) {
			mCanvasGroup.alpha = alpha;
		}
	}

	public void Hide (float fadeTime) {
		if (mCanvasGroup != null) {
			iTween.ValueTo (gameObject, iTween.Hash ("from", mCanvasGroup.alpha, "to", 0f, "time", fadeTime,
		                                         "onupdate", "OnFadeUpdate", "oncomplete", "OnFadeComplete"));
		}
	}
		
	public void Show (float fadeTime) {

		mCanvasGroup.alpha = 0f;

		if (mCanvasGroup != null) {
			iTween.ValueTo (gameObject, iTween.Hash ("from", mCanvasGroup.alpha, "to", 1f, "time", fadeTime,
			                                         "onupdate", "OnFadeUpdate"));
		} else {
			smoothProgress = false;
			mProgress = 0f;
		}
	}
	
	/// <summary>
	/// iTween finds this method and OnFadeComplete by the names passed in the hashes, so renaming
	/// either breaks the fade callbacks.
	/// </summary>
	private void OnFadeUpdate (float value) {

		if (mCanvasGroup != null) {
			mCanvasGroup.alpha = value;
		}
	}
	
	private void OnFadeComplete () {

		if (OnAnimationComplete != null) {
			OnAnimationComplete ();
		}

		smoothProgress = false;
		mProgress = 0f;

		if (progressBar) {
			progressBar.size = 0f;
		}
		gameObject.SetActive(false);
	}

	public void SetProgress (float progress, bool smooth) {
		//Provide artificial progress for smoother effect
		progress = Mathf.Clamp01 (progress + progressDelta);

		// In smooth mode Update moves the bar toward the target over about smoothProgressTime.
		// Otherwise the bar jumps straight to the value and easing stops.
		if (smooth) {

			smoothProgress = true;

		} else if (progressBar) {

			smoothProgress = false;
			progressBar.size = progress;
		}

		mProgress = progress;
	}

	public void SetupLoadingScreen (bool isARScene) {
		
		//Show proper loading screen
		if (loadingScreen) {

			if(imgLevel){
				imgLevel.sprite = (isARScene) ? arSprite : levelSprite;
			}
			
			if(backgroundImage){
				backgroundImage.sprite = (isARScene) ? arBackgroundSprite : levelBackgroundSprite;
			}

			if(progressBarImage){
				progressBarImage.sprite = (isARScene) ? arProgressBarImage : levelProgressBarImage;
			}

			if (progressBar) {
				progressBar.size = 0f;
			}

			loadingScreen.SetActive (true);
		}
	}
}
