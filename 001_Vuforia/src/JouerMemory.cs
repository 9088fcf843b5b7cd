using UnityEngine;

public class JouerMemory : MonoBehaviour {

	/// <summary>
	/// Starts the first board with 4, the same value as Logic's starting partlevel, and removes the
	/// intro message.
	/// </summary>
	public void Jouer () {
		//distribue les cartes
		Camera.main.GetComponent<Shuffle> ().Lancer (4);
		//va permettre de faire dispsparaitre le texte explicatif
		//on supprimer l'objet appelé TextMessage(Clone) pour le recrée après
		Destroy (GameObject.Find ("TextMessage(Clone)"));
		}
	
}
