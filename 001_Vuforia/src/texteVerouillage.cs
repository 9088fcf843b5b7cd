/*
 * Shows a text when this object is clicked. The parent's name picks a panorama text, and other
 * places say whether a tetrok is already exploring there, based on occuped.
 */
using UnityEngine;

public class texteVerouillage : MonoBehaviour {


	public bool occuped;
	

	void OnMouseDown()
	{
        // Texts appear only when the parent object is untagged; any other tag makes the click do
        // nothing.
        if (transform.parent.tag == "Untagged")
        {
            if (transform.parent.name == "JARDIN_LEVEL")
            {
                TextesManager.AfficheTexte(TextesManager.LoadTexte("panorama002"));
            }
            else if (transform.parent.name == "PUITS_LEVEL")
            {
                TextesManager.AfficheTexte(TextesManager.LoadTexte("panorama003"));
            }
            else if (transform.parent.name == "LAC_LEVEL")
            {
                TextesManager.AfficheTexte(TextesManager.LoadTexte("panorama004"));
            }
            else
            {
                if (occuped == false)
                {
                    TextesManager.AfficheTexte(TextesManager.LoadTexte("panorama001"));
                }
                else
                {
                    TextesManager.AfficheTexte("Il y a déjà un tétrok qui explore ce lieu");
                }
            }
        }





	}
}
