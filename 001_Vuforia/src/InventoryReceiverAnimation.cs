/*
 * Sets this object's Animator "show" bool to each value raised by TargetManager.onItemPicked.
 */
using UnityEngine;

public class InventoryReceiverAnimation : MonoBehaviour {
	private Animator mAnimator;
		void OnEnable () {
		mAnimator = GetComponent<Animator>();
		TargetManager.onItemPicked += HandleOnItemPicked;
	}
	
	void OnDisable () {
		TargetManager.onItemPicked -= HandleOnItemPicked;
	}

	private void HandleOnItemPicked(bool picked){
		if (mAnimator) {
			mAnimator.SetBool ("show", picked);
		}
	}
}
