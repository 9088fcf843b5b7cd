using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class lancerJeu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
