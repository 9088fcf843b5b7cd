using UnityEngine;
using System.Collections;

/// <summary>
/// A memory card: shown face up on a click, then checked by Logic, which turns it back down or
/// removes it with its pair.
/// </summary>
public class MemoryCard : MonoBehaviour {

	public int cardnumber;
	public bool selected;
	// Temps laissé au joueur pour voir la seconde carte
	public float revealTime = 1f;

	private SpriteRenderer mRenderer;
	private Shuffle mShuffle;
	private Logic mLogic;

	void Awake () {
		mRenderer = GetComponent<SpriteRenderer> ();
		GameObject camera = GameObject.Find ("Main Camera");
		mShuffle = camera.GetComponent<Shuffle> ();
		mLogic = camera.GetComponent<Logic> ();
		mRenderer.sprite = Resources.Load<Sprite> ("Memory/dos");
	}

	public void Show () {
		selected = true;
		mShuffle.returnCard++;
		mRenderer.sprite = Resources.Load<Sprite> ("Memory/carte" + cardnumber);
		mLogic.CheckCards (this);
	}

	public void Hide () {
		StartCoroutine (TurnDown ());
	}

	public void RemoveCard () {
		StartCoroutine (Remove ());
	}

	private IEnumerator TurnDown () {
		yield return new WaitForSeconds (revealTime);
		mRenderer.sprite = Resources.Load<Sprite> ("Memory/dos");
		selected = false;
		mShuffle.returnCard--;
	}

	private IEnumerator Remove () {
		yield return new WaitForSeconds (revealTime);
		mShuffle.returnCard--;
		Destroy (gameObject);
	}
}
