using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Memory game for the character named Narborok. It starts with 20 tries; a match gives one back
/// and a miss costs one. Each cleared board raises partlevel until level 7 is cleared.
/// </summary>
public class Logic : MonoBehaviour {

	private static List<CharactersItem> s_characters;
	public static CharactersItem CurrentCharacter = new CharactersItem();

	/// <summary>
	/// partlevel is passed to Shuffle.Lancer for the next board and is also part of the score.
	/// </summary>
	private int partlevel = 4;
	private int setsofcards;
	private int nroftries;
	private int coup = 20;
	private GameObject essais;
	private bool finit = false;
	private int score = 0;
	private MemoryCard[] cards = new MemoryCard[2];
	//integration caracteres
	int num;
	//fin integration caracteres
	private AudioSource audio;
	public GameObject decors;
	
	void Awake ()
	{
		//chargement caracteres
		CharactersManager.LoadCharacters ();
		// The loop stops at the first Narborok, and num keeps its index for writing the character
		// back.
		s_characters = CharactersManager.curCharactersItems;
		for (int i = 0; i < s_characters.Count; i++) {
			if (s_characters [i].itemName == "Narborok") {
				CurrentCharacter = s_characters [i];
				num=i;
				break;
			}
		}
		//fin du chargement
	}

	void Start()
	{
		//trouve l'id text correspondant au essais et le met à la var essais
		essais = GameObject.Find ("essais");
		//integrer pour joeur le son
		audio = GetComponent<AudioSource>();
		//fin integer
	}

	
	
	// Affecte le texte 20 au début du jeux
	void Update () {
		// The tries text is rewritten every frame.
		essais.transform.GetComponent<UnityEngine.UI.Text> ().text = "Essais : " + coup.ToString ();
	//si le compteur passe en dessous de 0
		if (coup <= 0 && finit == false) {
		//affiche le texte 
			TextesManager.AfficheTexte(TextesManager.LoadTexte("memory001"));
		//permet de supprimer le bouton fermer
			Destroy (GameObject.Find ("Fermer"));
			//creer un bouton retour sur l'aire de jeux
			GameObject boutonretour = Instantiate(Resources.Load ("retourNarborok", typeof (GameObject))) as GameObject; 
			//le positionner au bon endroit par rapport au msg
			boutonretour.transform.SetParent(GameObject.Find("TextMessage(Clone)").transform);
			boutonretour.transform.localPosition = new Vector3(0,-39,0);
			// finit makes this end block run only once, since Update keeps running after coup
			// reaches 0.
			finit = true;
				        // The return button follows evolution 1 to 4. Any other value leaves its
				        // Level unchanged.
				        switch (CurrentCharacter.evolution) {
				            case 1:	
							boutonretour.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.FOREST1;
				                break;
				            case 2:	
								boutonretour.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.FOREST2;
				                break;
				            case 3:	
								boutonretour.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.FOREST3;
				                break;
				            case 4:	
								boutonretour.GetComponentInChildren<BoutonRetourMiniJeux> ().Level = LoadingManager.Level.FOREST4;
				                break;
				            default:
				                break;
				        }
			// This is integer division: a score of 150 adds 1 and anything below 100 adds nothing.
			// Mood is then capped at 1.
			CurrentCharacter.mood += Mathf.FloorToInt(score / 100);
			if (CurrentCharacter.mood > 1)
				CurrentCharacter.mood = 1;
			// Puts the character back into the shared list before saving it.
			CharactersManager.curCharactersItems [num] = CurrentCharacter;
			CharactersManager.SaveCharacters ();
			//integrer la modification du son
			GameObject.Find("son-combat").GetComponent<AudioSource>().volume=0f;
			GameObject.Find("son-combat-gagne").GetComponent<AudioSource>().volume=1f;
			//modifier le meilleur score
			bestScore();
		}
	}

	// verifie si les bonnes cartes sont selectionnées
	public	void CheckCards(MemoryCard mc)
	{
		// The first pick is held. The second completes a try, and both slots are cleared whatever
		// the result.
		if (cards [0] == null)
			cards [0] = mc;
		else {
			cards[1] = mc;
			nroftries++;
			if(cards[0].cardnumber == cards[1].cardnumber)
			{
				CardsMatching(); 
				coup ++;
				//integrer le son
				audio.Play();
			}
			else
			{
				CardsNotMatching ();
				coup --;
			}
			cards[0] = null;
			cards[1] = null;; 
		}
	}
	
	
	private void CardsMatching()
	{
		cards [0].RemoveCard ();
		cards [1].RemoveCard ();
		//tant qu'il reste des cartes à trouver, on continu
		setsofcards--;
		// setsofcards comes from Shuffle through SetSetsOfCards, and reaching zero means the board
		// is cleared.
		if (setsofcards == 0) {
			partlevel++;
			GameEnd ();
		}
	}
	
	private void CardsNotMatching()
	{
		cards [0].Hide ();
		cards [1].Hide ();
	}


	//fin du niveau
	private void GameEnd()
	{//passer en revue tous les echeces du jeux qu'il autorise
		if(partlevel <=7){ // 4*4=16 *3=48/2ech=24cart ; 5*5=25*2=50/2ech=25 ; 6*6=36*2=72/2ech=36 ; 7=49*2=98/2cart=48
			//avec wait 3 secondes
			StartCoroutine("Next");
			// Example: with partlevel already raised to 5 and 18 tries left, score is 5*2+18 = 28,
			// so mood rises by 0.28, capped at 1.
			score = score + (partlevel*2)+coup;
			CurrentCharacter.mood += score/100f;
			if (CurrentCharacter.mood > 1f)
				CurrentCharacter.mood = 1f;
			CharactersManager.curCharactersItems [num] = CurrentCharacter;
			CharactersManager.SaveCharacters ();
		}
		//si on a fini le level 7 donc le max
			else {
				TextesManager.AfficheTexte(TextesManager.LoadTexte("memory002"));
			Destroy (GameObject.Find ("Fermer"));
			GameObject boutonretour = Instantiate(Resources.Load ("retourNarborok", typeof (GameObject))) as GameObject; 
			boutonretour.transform.SetParent(GameObject.Find("TextMessage(Clone)").transform);
			boutonretour.transform.localPosition = new Vector3(0,-39,0);
			//comme prog à arrêter
			finit = true;
			// Clearing the last board sets mood straight to the maximum of 1.
			CurrentCharacter.mood = 1f;
			CharactersManager.curCharactersItems [num] = CurrentCharacter;
			CharactersManager.SaveCharacters ();

			GameObject.Find("son-combat").GetComponent<AudioSource>().volume=0f;
			GameObject.Find("son-combat-gagne").GetComponent<AudioSource>().volume=1f;
			bestScore();
		}
	}
		
		// redistribue les cartes pour le niveau suivant
		private IEnumerator Next ()
		{
			//permet d'attendre pour que le joeur ait pu voir la vibration des cartes
		yield return new WaitForSeconds(3);
		//permet d'allazer le jeux Lancer =shuffle des cartes
			GetComponent<Shuffle>().Lancer(partlevel);
		//fin du wait
			//deplace les objets avec l'effet de plus près pour immerger le joeur dans le jeux.
			Camera.main.transform.position = new Vector3(0.5f,Camera.main.transform.position.y+0.75f,0);
			// Camera and decor climb 0.75 on every new board, so the offset adds up from round to
			// round.
			decors.transform.position = new Vector3(0.3f, decors.transform.position.y+0.75f, 0);
		}

	// met à jour le nbre de cartes restantes quand click
	public void SetSetsOfCards (int i) 
	{
		// Shiffle.cs appelle setsofcards
		this.setsofcards = i;
	}

	/// <summary>
	/// Stores the score only when it beats the saved one. A missing key counts as 0, so a score of
	/// 0 is never stored.
	/// </summary>
	private void bestScore(){
		int bestscore=0;
		if(PlayerPrefs.HasKey ("bestMemory"))
			bestscore = PlayerPrefs.GetInt("bestMemory");
		//si le score dépasse le meilleur score enregistré, on l'enregistre
		if(bestscore < score){
			PlayerPrefs.SetInt("bestMemory", score);
			TextesManager.AfficheTexte(TextesManager.LoadTexte("minijeux000"));}
	}
}
