/*
 * Makes a sprite wander at random. Each frame it rolls a random animator state, mirrors the sprite
 * to face its direction, and moves 0.04 units while a walking state plays. Walls named "mur g" and
 * "mur d" turn it around.
 */
using UnityEngine;

public class companimal : MonoBehaviour {

	public Animator anim;
	public int etat;
	public int direction;

	public static bool clickable = true;

	void SetTransformX(float n)
	{
		transform.position = new Vector3 (transform.position.x+n, transform.position.y, transform.position.z);
	}

	void Start () {
		anim = GetComponent<Animator> ();
		direction = Random.Range (0, 2);
	}
	
	void Update () {
		if (direction == 0) {
			// Takes the y scale as the x magnitude, so only the sign sets the facing; e.g. y 2
			// gives x 2 or -2.
			transform.localScale = new Vector3 (transform.localScale.y, transform.localScale.y, transform.localScale.z);
		} else {
			transform.localScale = new Vector3 (-transform.localScale.y, transform.localScale.y, transform.localScale.z);
		}

		etat = Random.Range (0, 5);
		anim.SetInteger ("etat", etat);

		if (anim.GetCurrentAnimatorStateInfo(0).IsName("marche1") || anim.GetCurrentAnimatorStateInfo(0).IsName("marche2") || anim.GetCurrentAnimatorStateInfo(0).IsName("marche3")) {
			if (direction == 0) {
				SetTransformX(-0.04f);
			} else {
				SetTransformX(0.04f);
			}
		}
	}

	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.name == "mur g")
		{
			direction = 1;
		}

		if(other.gameObject.name == "mur d")
		{
			direction = 0;
		}
	}
}
