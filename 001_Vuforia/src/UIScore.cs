/*
 * Shows the saved score, or 0 if none is saved, in this object's Text.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

public class UIScore : MonoBehaviour {

	void Start () {
		Text txt = GetComponent<Text>();
		if(txt) {
            txt.text = "Score : " + PlayerPrefs.GetFloat("Score", 0);
        }
            
    }
}
