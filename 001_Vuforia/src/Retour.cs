/*
 * Loads the saved characters and finds the one named Narborok. In Start, it points the child
 * BoutonRetourMiniJeux at the forest level that matches its evolution, from 1 to 4.
 */
using UnityEngine;
using System.Collections.Generic;
public class Retour : MonoBehaviour {

	private static List<CharactersItem> s_characters;
	public static CharactersItem CurrentCharacter = new CharactersItem();
	int num;

	void Awake ()
	{
		//chargement caracteres
		CharactersManager.LoadCharacters ();
		s_characters = CharactersManager.curCharactersItems;
		// Only the first match is kept; with no match, num stays 0 and the static CurrentCharacter
		// keeps whatever it held before, which is a new CharactersItem on first load.
		for (int i = 0; i < s_characters.Count; i++) {
			if (s_characters [i].itemName == "Narborok") {
				CurrentCharacter = s_characters [i];
				num=i;
				break;
			}
		}

	}
	void Start () {


		
		        // Awake has already run, so the lookup is done; an evolution outside 1 to 4 leaves
		        // the button's Level untouched.
		        switch (CurrentCharacter.evolution) {
		            case 1:	
				this.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.FOREST1;
		                break;
		            case 2:	
					this.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.FOREST2;
		                break;
		            case 3:	
					this.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.FOREST3;
		                break;
		            case 4:	
					this.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.FOREST4;
		                break;
		            default:
		                break;
		        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
