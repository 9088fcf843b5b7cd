/*
 * Shows the saved score as Points text when the panorama scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScenePanorama : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject.Find("Score0").GetComponent<Text>().text = "Points : " + PlayerPrefs.GetFloat("Score");
    }

}
