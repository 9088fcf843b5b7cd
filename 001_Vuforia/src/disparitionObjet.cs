/*
 * On Start it sets the child animator's "start" flag. Update destroys the parent object and, while
 * the static flag disparition is true, calls Disparition, which only logs the parent's name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class disparitionObjet : MonoBehaviour {

    public static bool disparition = false;

	InventoryManager mInventoryMngr;

	// Use this for initialization
	void Start () {
        mInventoryMngr = InventoryManager.Instance;
        gameObject.GetComponentInChildren<Animator> ().SetBool ("start", true);
	}
	
	// Update is called once per frame
	void Update () {
		Destroy (this.transform.parent.gameObject);
        if (disparition==true)
        {
            Disparition();
        }
	}
    
	public void Disparition ()
	{
		Debug.Log ("Destroy : " + transform.parent.name);
	}
}
