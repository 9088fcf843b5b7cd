using UnityEngine;

public class ClickController : MonoBehaviour {

	/// <summary>
	/// Main Camera carries the Shuffle component that counts face-up cards.
	/// </summary>
	private GameObject shuffleBool;
	void Start () {
		// recupere la classe
		shuffleBool = GameObject.Find ("Main Camera");
	}
	
	// Update is called once per frame
	void Update () {
		// click souris 
		if (Input.GetMouseButtonDown (0)) {
			// Only the first collider hit within 100 units counts, so an object in front of a card
			// takes the click.
			Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Clicks are ignored on cards already selected and while Shuffle.returnCard is 2 or
			// more.
			RaycastHit hit;
			//test avec risque car le tetrok peut être dans les bruissons
			if(Physics.Raycast (mouseRay,out hit,100f))
			{
				// si un objet est bien détecté & il ne doit pas être selectionné (dajà fait), & on ne peut retourner que 2 cartes à la fois 
				if (hit.transform.GetComponent <MemoryCard>() != null && !hit.transform.GetComponent<MemoryCard>().selected
				    && shuffleBool.GetComponent<Shuffle>().returnCard<2)
					// on affiche la carte 
					hit.transform.GetComponent<MemoryCard>().Show();
			}
			}

		
	}
}
