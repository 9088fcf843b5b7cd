using UnityEngine;

/// <summary>
/// Cave scene; it only logs its object's name.
/// </summary>
public class SceneGrotte : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Debug.Log(this.transform.name);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
