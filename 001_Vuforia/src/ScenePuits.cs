/*
 * Shows the saved score and, in the PUITS level, two one-time texts, each tracked by a PlayerPrefs
 * counter keyed by the level name. The second text waits until the first message object is gone.
 * If bubbledrok is captured, its prefab is spawned and the health bar is removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScenePuits : MonoBehaviour {

    private string level;
    private int nbAff;
    private int newAff;
    private int nbAff1;
    private int newAff1;
    private GameObject text;
    private bool afftexte = true;

	private void Start () {


		level=GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().currentLevel.ToString();

		nbAff=PlayerPrefs.GetInt(level);

		newAff=0;

		GameObject.Find ("Score2").GetComponent<Text> ().text = "Points : " + PlayerPrefs.GetFloat ("Score").ToString ();
		if(nbAff<1&&level=="PUITS"){
			TextesManager.AfficheTexte(TextesManager.LoadTexte("puits000"));
			newAff=nbAff+1;
			PlayerPrefs.SetInt(level, newAff);
		}

		// Update watches this reference, and a destroyed object compares equal to null.
		text=GameObject.Find("TextMessage(Clone)");

		CharactersItem step = CharactersManager.RecupCharacter ("bubbledrok");
		if (step.isCapture== true) {
			GameObject boss = Instantiate(Resources.Load ("bubbledrok", typeof(GameObject))) as GameObject;
			boss.transform.localScale = new Vector3 (1f, 1f, 1f);
			Destroy (GameObject.Find ("Barre-de-sante"));
		}
	}
	
	// Update is called once per frame
	void Update () {

		// afftexte makes this branch run only once, including outside PUITS.
		if(text==null&&afftexte==true){
			afftexte=false;

			nbAff1=PlayerPrefs.GetInt(level+"001");

			newAff1=0;

			if(nbAff1<1&&level=="PUITS"){
				TextesManager.AfficheTexte(TextesManager.LoadTexte("puits001"));
				newAff1=nbAff1+1;
				PlayerPrefs.SetInt(level+"001", newAff1);
			}
		}
	}
}
