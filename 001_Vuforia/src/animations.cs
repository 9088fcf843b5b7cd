/*
 * Drives a wandering character's Animator: every frame it feeds a random state number, faces and
 * walks the character left or right, and flips direction when it hits the side walls.
 */
using UnityEngine;

public class animations : MonoBehaviour {

	public Animator anim;
	public int etat;
	public int direction;
	/// <summary>
	/// Static, so every instance shares it; set back to true when a feeding sequence ends.
	/// </summary>
	public static bool clickable=true;

	void SetTransformX (float n)
	{
		transform.position = new Vector3 (transform.position.x + n, transform.position.y,transform.position.z);
	}
	void Start () 
	{
		anim = GetComponent<Animator>();
		direction = Random.Range(0,2);
	}

	void Update()
	{
		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("attente1") || anim.GetCurrentAnimatorStateInfo (0).IsName ("attente")) {
			// Back in an idle state after feeding has gone past step 1, both animator counters are
			// reset.
			if (anim.GetInteger ("mange") > 1) 
			{
				anim.SetInteger ("etat", 1);
				anim.SetInteger ("mange", 0);
				clickable = true;
			}

		}
		if (anim.GetInteger ("mange") == 6) 
		{
			clickable = true;
		}







		anim.StopPlayback();
		etat = Random.Range (0, 10);	
		anim.SetInteger("etat", etat);




		if (direction == 0) 
		{
			// Scale x is rebuilt from the y magnitude, so facing assumes x and y start equal.
			transform.localScale = new Vector3 (transform.localScale.y,transform.localScale.y,transform.localScale.z);
		}
		else 
		{
			transform.localScale = new Vector3(-transform.localScale.y,transform.localScale.y,transform.localScale.z);
		}
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("marche") || anim.GetCurrentAnimatorStateInfo(0).IsName("vole") || anim.GetCurrentAnimatorStateInfo(0).IsName("vol"))
		{
			if(direction==0)
			{
				// Moves 0.08 units per frame, not scaled by deltaTime.
				SetTransformX(-0.08f);			
			}
			else
			{
				SetTransformX(0.08f);			
			}
		}

	}
	void OnMouseDown()
	{

		anim.SetBool("click", true);
	}

	void OnMouseUp()
	{
		anim.SetBool("click", false);
	}

	void OnCollisionEnter(Collision other)
	{

		if (other.gameObject.name == "mur g") 
		{
			direction = 1;

		}
		if (other.gameObject.name == "mur d" ) 
		{
			direction = 0;
		}
	}
}
