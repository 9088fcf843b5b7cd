/*
 * Runs the fishing bobber: a 60-second countdown shown in a TextMesh, then a catch on click.
 * Another script sets decompter, Update starts the countdown once, and the coroutine sets pretb at
 * zero, which Update then mirrors into this object's Animator. A click stops the countdown, spawns
 * three fish prefabs under "poissons", adds them to the inventory and resets the rod.
 */
using UnityEngine;
using System.Collections;
using System;

public class Bouchon : MonoBehaviour {

	public bool pretb = false;
	GameObject text;
	GameObject canne;
	public bool decompter = false;
	/// <summary>
	/// Keeps Update from starting decompte more than once; only OnMouseDown clears it again.
	/// </summary>
	bool isDecompting = false;


	void Start ()
	{

		canne = GameObject.Find ("Canne");
		text = GameObject.Find ("TexteDec");
	}
		

	IEnumerator decompte(){

		int cpt = 60;
		// Waits a second before each decrement, so the first text shows 59 and the rod gets its
		// ready state after about 60 seconds.
		while(cpt != 0){
			yield return new WaitForSeconds (1f);
			cpt = cpt - 1;
			text.GetComponent<TextMesh> ().text = "Un peu de\r\npatience\r\n" + cpt.ToString () + "s";

			if (cpt == 0) {
				pretb = true;
				decompter = false;
				canne.GetComponent<Animator> ().SetBool ("pret", true);
				}
		
	}


	}
	

		// Update is called once per frame
		void Update ()
	{
	

				if(pretb)
		{
			GetComponent<Animator>().SetBool("pret",true);
			text.GetComponent<TextMesh>().text = "Tu peux\r\nremonter\r\nta ligne.";
		}

			if(!pretb)
		{
			GetComponent<Animator>().SetBool("pret",false);
		}

					
		if(decompter==true&&isDecompting==false){

			StartCoroutine(decompte());
			isDecompting = true;
		}
		

	}

	void OnMouseDown(){
		bool degustateur = false;
		GameObject poissonsGraph = GameObject.Find("poissons");
		// A countdown still running stops, so the next one runs alone
		StopAllCoroutines ();
		isDecompting = false;
		pretb = false;
		CharactersItem characItem = CharactersManager.RecupCharacter ("aquapass");

		// Capturing the "aquapass" character switches the catch to the second odds table below.
		if (characItem.isCapture == true) {
			degustateur = true;
		}


		for(int i = 1, max = 3 ; i <= max ; i++)
		{
			// The int overload of Range excludes 20, so rand is 0 to 19. Without the character,
			// rand 4 to 19 gives unicorn_fish 16 times in 20, and each other fish 1 in 20. With
			// it, 7 to 19 gives big_blue_fish 13 in 20, unicorn_fish falls to 1 in 20, and the
			// other three get 2 in 20 each.
			int rand = UnityEngine.Random.Range(0,20);
			string uiTexture = string.Empty;
			long currItem = 0;
			string currItemName ="";

			if(!degustateur){

				if(rand ==0 ){
					currItem = 405;
					uiTexture="big_blue_fish";
					currItemName = "Poisson délicieux";
				}
				if(rand ==1){
					currItem = 1301;
					uiTexture="green_fish";
					currItemName = "Poisson citron";
				}
				if(rand ==2){
					currItem = 1802;
					uiTexture="little_blue_fish";
					currItemName = "Poisson bleu";
				}
				if(rand ==3){
					currItem = 3707;
					uiTexture="little_fish";
					currItemName = "Petit poisson";
				}
				if(rand >= 4){
					currItem = 3404;
					uiTexture="unicorn_fish";
					currItemName = "Poisson à corne";
				}
			}
			else{

				if(rand >6){
					currItem = 405;
					uiTexture="big_blue_fish";
					currItemName = "Poisson délicieux";
				}
				if(rand == 3 || rand == 4){
					currItem = 1301;
					uiTexture="green_fish";
					currItemName = "Poisson citron";
				}
				if(rand == 5 || rand == 6){
					currItem = 1802;
					uiTexture="little_blue_fish";
					currItemName = "Poisson bleu";
				}
				if(rand ==1 || rand==2){
					currItem = 3707;
					uiTexture="little_fish";
					currItemName = "Petit poisson";
				}
				if(rand == 0){
					currItem = 3404;
					uiTexture="unicorn_fish";
					currItemName = "Poisson à corne";

				}
			
			}

			//Creation  prefab 
			GameObject poisPref = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("fruit"+i, typeof(UnityEngine.GameObject))) as GameObject;


			//instantiate inTarget
			poisPref.transform.SetParent (poissonsGraph.transform);


			// Update sprite renderer in UI
			SpriteRenderer renderer = poisPref.GetComponentInChildren<SpriteRenderer> (); // We use x.x children beacause [0] is img and [1] is other zone description using TextMesh
			Sprite currSprite = new Sprite ();
			currSprite = Resources.Load<Sprite> (InventoryUILoader.COLLECTIBLES_RES_PATH + uiTexture);
			renderer.sprite = currSprite;

			//AFFECTATION AU INVENTAIRE		
			if(currItem != 0 && InventoryManager.Instance.GetItemQuantity (currItemName) < 10 ){
				// Adds one only while the owned count for that display name is below 10, so a fish
				// already at 10 is shown but not stored.
				InventoryManager.Instance.AddToInventory (currItem, 1);
			}

		}



		text.GetComponent<TextMesh>().text = string.Empty;
		canne.GetComponent<Animator>().SetBool("pret",false);
	}

}
