/*
 * When another script sets fin, the next frame stops the attaque animation and blanks the sprite.
 */
using UnityEngine;

public class attaque : MonoBehaviour {

	public bool fin;
	
	void Start () {
		fin = false;
	}

	void Update () {
		if (fin == true) {
			fin=false;
			transform.GetComponent<Animator>().SetBool ("attaque", false);
			transform.GetComponent<SpriteRenderer> ().sprite = new Sprite();
		}
	}
}
