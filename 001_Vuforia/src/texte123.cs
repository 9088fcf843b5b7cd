/*
 * On scene start, shows the intro text of the current habitat the first two times it is entered.
 * Visits are counted per habitat in PlayerPrefs under the habitat's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class texte123 : MonoBehaviour {

    string level;
    int nbAff;
    int newAff;

	// Use this for initialization
	public void Start () {

        // Un habitat est compté sous son nom, sans le chiffre de son stade (BEDROOM2 -> BEDROOM)
        level = GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().currentLevel.ToString().TrimEnd('0', '1', '2', '3', '4');
        // GetInt returns 0 for a missing key, so a first visit shows the text. Levels other than
        // the four listed show nothing and keep their counter unchanged.
        nbAff = PlayerPrefs.GetInt(level);
        newAff = 0;

        if (nbAff < 2)
        {
            if (level == "PANORAMA")
            {
                TextesManager.AfficheTexte(TextesManager.LoadTexte("panorama000"));
                newAff = nbAff + 1;
                PlayerPrefs.SetInt(level, newAff);
            }

            if (level == "BEDROOM")
            {
                TextesManager.AfficheTexte(TextesManager.LoadTexte("bedroom000"));
                newAff = nbAff + 1;
                PlayerPrefs.SetInt(level, newAff);
            }
            if (level == "FOREST")
            {
                TextesManager.AfficheTexte(TextesManager.LoadTexte("forest000"));
                newAff = nbAff + 1;
                PlayerPrefs.SetInt(level, newAff);
            }
            if (level == "CHAMP")
            {
                TextesManager.AfficheTexte(TextesManager.LoadTexte("champ000"));
                newAff = nbAff + 1;
                PlayerPrefs.SetInt(level, newAff);
            }
        }
	}
}
