using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Deals the memory board: pairs of cards in random order on a grid, and counts the cards face up.
/// Sits on "Main Camera" beside Logic.
/// </summary>
public class Shuffle : MonoBehaviour {

	// Cartes retournées en ce moment (ClickController n'en laisse pas passer plus de 2)
	public int returnCard;
	public float spacing = 1f;

	private List<MemoryCard> mCards = new List<MemoryCard> ();

	// Distribue n*n/2 paires sur n colonnes, centrées devant la caméra (à z=10, devant elle aussi
	// quand Logic.Next la ramène à z=0 pour les plateaux suivants)
	public void Lancer (int n) {
		foreach (MemoryCard card in mCards) {
			if (card) {
				Destroy (card.gameObject);
			}
		}
		mCards.Clear ();
		returnCard = 0;

		int pairs = n * n / 2;
		List<int> numbers = new List<int> ();
		for (int i = 0; i < pairs; i++) {
			numbers.Add (i);
			numbers.Add (i);
		}
		for (int i = 0; i < numbers.Count; i++) {
			int j = Random.Range (i, numbers.Count);
			int temp = numbers [i];
			numbers [i] = numbers [j];
			numbers [j] = temp;
		}

		for (int i = 0; i < numbers.Count; i++) {
			GameObject card = new GameObject ("Carte" + i);
			card.AddComponent<SpriteRenderer> ();
			card.AddComponent<BoxCollider> ();
			card.transform.position = new Vector3 (transform.position.x + (i % n - (n - 1) / 2f) * spacing,
			                                       transform.position.y + ((n - 1) / 2f - i / n) * spacing, 10f);
			MemoryCard memoryCard = card.AddComponent<MemoryCard> ();
			memoryCard.cardnumber = numbers [i];
			mCards.Add (memoryCard);
		}

		GetComponent<Logic> ().SetSetsOfCards (pairs);
	}
}
