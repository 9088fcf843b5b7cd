/*
 * Animates the child menu buttons in a stagger by setting each child Animator's "show" bool,
 * including Animators on inactive children, which are collected once in Awake. ShowButtons starts
 * child i after i*baseDelay, and HideButtons runs in reverse order, last child first. The
 * coroutine for the final child waits a little longer, raises OnAnimationFinished and, after a
 * hide, deactivates the GameObject. Each call first stops running coroutines, so a hide that
 * interrupts a show cancels its pending steps.
 */
using UnityEngine;
using System.Collections;

public class UIMenuButtons : MonoBehaviour {

	private Animator[] childrenAnimators;

	[SerializeField]
	[Tooltip("Delay between each child animation")]
	private float baseDelay = 0.2f; // How long this should wait should be base delay

	[SerializeField]
	private float disableClipLength = 0.2f; // How long the clip to disable down last should be?

	// Specify a delegate type
	public delegate void OnAnimationFinishedDelegate ();
	
	// Declare an event based on the delegate
	public static event OnAnimationFinishedDelegate OnAnimationFinished;

	void Awake () {

		childrenAnimators = GetComponentsInChildren<Animator> (true);
	}

	void OnEnable () {
		
		ShowButtons ();
	}

	public void ShowButtons () {
		
		StopAllCoroutines ();

		int length = childrenAnimators.Length;
		if(length > 0){
			for(int i = 0; i < length; i++){
				StartCoroutine (
					SetAnimatorStateDelayed(childrenAnimators[i], true, (i == (length-1))? true : false, (i * baseDelay))
					);
			}
		}
	}

	public void HideButtons () {
		
		StopAllCoroutines ();
		
		int length = childrenAnimators.Length;
		float delay = 0f;
		if(length > 0){
			for(int i = (length -1); i >= 0; i--){
				// With 3 children and baseDelay 0.2, child 2 starts at 0 s, child 1 at 0.2 s and
				// child 0 at 0.4 s.
				delay = (((length -1) - i) * baseDelay);
				StartCoroutine (
					SetAnimatorStateDelayed(childrenAnimators[i], false,
					                        i == 0, delay)
					);
			}
		}
	}

	private IEnumerator SetAnimatorStateDelayed (Animator animator, bool show,
	                                             bool isLast, float delay) {
		
		yield return new WaitForSeconds (delay);
		
		animator.SetBool ("show", show);
		
		if (isLast) {

			yield return new WaitForEndOfFrame();
			// With the default values this adds 0.4 s after the last child's switch before the
			// event fires.
			yield return new WaitForSeconds (baseDelay + disableClipLength);

			if(OnAnimationFinished != null){
				OnAnimationFinished ();
			}
			if (!show) {
				gameObject.SetActive (false);
			}
		}
	}
}
