/*
 * Drives an inventory category panel's Animator through two bools, click and hide, and mirrors
 * click onto a ScrollbarCat object when one exists. Start caches this object and resets click, so
 * Show, Hide and QuickHide rely on Start having run.
 */
using UnityEngine;

public class categoiesInventaire : MonoBehaviour {

	private GameObject categorieRect;

	void Start () {
		categorieRect = this.gameObject;
		categorieRect.transform.GetComponent<Animator> ().SetBool ("click", false);
	}

	public void Show() {
		categorieRect.transform.GetComponent<Animator> ().SetBool ("click", true);
		categorieRect.transform.GetComponent<Animator> ().SetBool ("hide", false);
		if (GameObject.Find ("ScrollbarCat")) {
			GameObject.Find ("ScrollbarCat").GetComponent<Animator> ().SetBool ("click", true);
		}
	}

	public void Hide() {
		categorieRect.transform.GetComponent<Animator> ().SetBool ("click", false);
		categorieRect.transform.GetComponent<Animator> ().SetBool ("hide", false);
		if (GameObject.Find ("ScrollbarCat")) {
			GameObject.Find ("ScrollbarCat").GetComponent<Animator> ().SetBool ("click", false);
		}
	}

	/// <summary>
	/// Differs from Hide only by setting hide to true. Show and Hide both clear it again.
	/// </summary>
	public void QuickHide() {
		categorieRect.transform.GetComponent<Animator> ().SetBool ("hide", true);
		categorieRect.transform.GetComponent<Animator> ().SetBool ("click", false);
		if (GameObject.Find ("ScrollbarCat")) {
			GameObject.Find ("ScrollbarCat").GetComponent<Animator> ().SetBool ("click", false);
		}
	}
}
