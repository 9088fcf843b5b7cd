/*
 * Sets up the jump mini-game scene for the Cyclopass character. Awake finds its saved evolution
 * and removes the scene variants for the other evolutions. Start then shows the intro text and
 * adds a button whose return level matches that evolution.
 */
using UnityEngine;

using UnityEngine.UI;

using System.Collections.Generic;



public class jump : MonoBehaviour {


	GameObject player;

	private int num;
	private int level;

	/// <summary>
	/// Static, so the chosen character stays readable from other scripts after this scene's Awake.
	/// </summary>
	public static CharactersItem CurrentCharacter = new CharactersItem();
	static List<CharactersItem> s_characters;

	void Awake () 
	{
		CharactersManager.LoadCharacters ();
		s_characters = CharactersManager.curCharactersItems;

		// If no item is named Cyclopass, level stays 0, no variant is destroyed and
		// CurrentCharacter keeps its default instance.
		for (int i = 0; i < s_characters.Count; i++) 
			{

				if (s_characters [i].itemName == "Cyclopass")
				{
					CurrentCharacter = s_characters [i];
					level = s_characters [i].evolution;
					num = i;
					break;
				}
			}

			
			if (level == 1) {
				Destroy (GameObject.Find ("cyclopass2"));
				Destroy (GameObject.Find ("cyclopass3"));
				Destroy (GameObject.Find ("cyclopass4"));

			}
			if (level == 2) {
				Destroy (GameObject.Find ("cyclopass1"));
				Destroy (GameObject.Find ("cyclopass3"));
				Destroy (GameObject.Find ("cyclopass4"));
			}
			if (level ==3) {
				Destroy (GameObject.Find ("cyclopass1"));
				Destroy (GameObject.Find ("cyclopass2"));
				Destroy (GameObject.Find ("cyclopass4"));
			}
			if (level ==4) {
				Destroy (GameObject.Find ("cyclopass1"));
				Destroy (GameObject.Find ("cyclopass2"));
				Destroy (GameObject.Find ("cyclopass3"));
			}

	}

	void Start () 
	{
		TextesManager.AfficheTexte (TextesManager.LoadTexte ("jump000"));

		Destroy (GameObject.Find ("Fermer"));

		GameObject f = Instantiate(Resources.Load("ButtonJump", typeof(GameObject))) as GameObject;
		// An object named TextMessage(Clone) must exist by now, since Find returns null otherwise.
		f.transform.SetParent (GameObject.Find ("TextMessage(Clone)").transform);
		f.transform.localPosition = new Vector3 (0, -39, 0);

		// Runs after Awake, so CurrentCharacter is already chosen; evolutions other than 1 to 4
		// leave the button's Level unset.
		switch (CurrentCharacter.evolution) {
		case 1:
			f.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.BEDROOM1;
			break;
		case 2:
			f.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.BEDROOM2;
			break;
		case 3:
			f.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.BEDROOM3;
			break;
		case 4:
			f.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.BEDROOM4;
			break;
		default: 
			break;
		}
	}

	public void Jouer(){
	}

	// Update is called once per frame
	void Update () 
	{
	}

}
