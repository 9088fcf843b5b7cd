/*
 * The first two calls show text "bedroom005" on the message panel, counted in PlayerPrefs under
 * "Inventaire".
 */
using UnityEngine;

public class texteInventaire : MonoBehaviour {


    public void affTexteInventaire()
    {
        string level = "Inventaire";
        int nbAff = PlayerPrefs.GetInt(level);
        int newAff = 0;

        if (nbAff < 2)
        {
            TextesManager.Instance.AfficheTexte2(TextesManager.LoadTexte("bedroom005"));
            newAff = nbAff + 1;
            PlayerPrefs.SetInt(level, newAff);
        }
    }
}
