/*
 * Sets the child animator's "start" flag, then destroys the parent object on the next Update. It
 * logs the parent's name when the shared static flag is set.
 */
using UnityEngine;

public class disparitionObjetNewBehaviourScript : MonoBehaviour {

	private InventoryManager mInventoryMngr;
	public static bool disparition = false;
	// Use this for initialization
	void Start () 
	{
		mInventoryMngr = InventoryManager.Instance;
		gameObject.GetComponentInChildren<Animator> ().SetBool ("start", true);
	}
	
	// Update is called once per frame
	void Update () 
	{
		GameObject enfant = transform.parent.gameObject;
		// Destroy is deferred until the end of the frame, so transform.parent is still valid when
		// Disparition logs it.
		Destroy(enfant);
		if (disparition)
		{
			Disparition();
		}
	}

	public void Disparition()
	{
		Debug.Log ("Destroy : " + transform.parent.name);
	}
}
