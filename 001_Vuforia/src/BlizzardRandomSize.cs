/*
 * Fires the Animator's PlayCloud trigger after a random delay between MIN_DELAY and MAX_DELAY, and
 * restarts that delay whenever NotifyAnimationEnd is called, so the cloud animation repeats at
 * irregular intervals.
 */
using UnityEngine;
using System.Collections;

public class BlizzardRandomSize : MonoBehaviour 
{
	Animator mAnimator;

	[SerializeField]
	float MIN_DELAY = 1.0f;
	
	[SerializeField]
	float MAX_DELAY = 2.0f;

	void OnEnable()
	{
		mAnimator = GetComponent<Animator>();

		StartCoroutine(StartBlizzardAnimation());
	}

	IEnumerator StartBlizzardAnimation()
	{
		float randomDelay = Random.Range(MIN_DELAY, MAX_DELAY);
		yield return new WaitForSeconds(randomDelay);
		mAnimator.SetTrigger("PlayCloud");
	}

	public void NotifyAnimationEnd()
	{
		StartCoroutine(StartBlizzardAnimation());
	}
}
