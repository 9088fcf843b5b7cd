/*
 * Lets the player draw water at a well. A click plays the animation, and once finAnim becomes
 * true, Recolte adds one to three water items to the inventory and shows a counted hint text.
 * Harvests are limited per hour through PlayerPrefs: level+"Heure" holds the last harvest time and
 * "nba" counts harvests in the current window. Having "bubbledrok" captured raises the yield.
 */
using System.Collections.Generic;
using UnityEngine;

public class arrosoir : MonoBehaviour {

	public bool finAnim;
    string level;
    int nbAff;
    int newAff;
    System.DateTime lastRecolte;
    int nba;


	void Start ()
	{
		finAnim = false;
        // The level name prefixes the time and hint keys, so each level keeps its own harvest time
        // and hint counters.
        level = GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().currentLevel.ToString();

        if (PlayerPrefs.HasKey(level + "Heure"))
        {
            lastRecolte = System.Convert.ToDateTime(PlayerPrefs.GetString(level + "Heure"));
        }
        else
        {
            lastRecolte = System.DateTime.MinValue;
        }
	}


	void Update ()
	{
		if (finAnim)
		{
			Recolte();
		}
	}

    void OnMouseDown()
    {
        Animator anim = GetComponent<Transform>().GetComponent<Animator>();

        if (PlayerPrefs.HasKey(level + "Heure"))
        {
            // The window ends one hour after the last stored harvest. Recolte rewrites that time
            // on every harvest, so each harvest restarts the hour.
            lastRecolte = System.Convert.ToDateTime(PlayerPrefs.GetString(level + "Heure")).AddHours(1);
        }
        else
        {
            lastRecolte = System.DateTime.MinValue;
        }

        System.DateTime current = System.DateTime.Now;

        nba = PlayerPrefs.GetInt("nba");

        // Once the hour has passed, "nba" is stored as 0 and the local count is set to 1, so the
        // next Recolte stores 2. Traced onward, later clicks read 2 and then 3 and store 3 and
        // then 4; at 4, a click only shows the waiting time.
        if (System.DateTime.Compare(current, lastRecolte) > 0)
        {
            if (anim)
            {   
                anim.SetTrigger("start");
            }
            PlayerPrefs.SetInt("nba", 0);
            nba = 1;
        }

        if ((nba < 4 ) && (System.DateTime.Compare(current, lastRecolte) < 0))
        {
            if (anim)
            {
                anim.SetTrigger("start");
            }
        }

        if ((nba >= 4) && (System.DateTime.Compare(current, lastRecolte) < 0))
        {
            // Only the Minutes component of the remaining TimeSpan is shown, so the value is
            // always 0 to 59.
            System.TimeSpan diff = lastRecolte - current;
            TextesManager.AfficheTexte("Revient dans " + diff.Minutes + "min pour récolter de l'eau.");
        }
    }

	void Recolte ()
	{
		finAnim=false;

		string str = System.DateTime.Now.ToString();

        int val = nba + 1;

        PlayerPrefs.SetString(level + "Heure", str);
        PlayerPrefs.SetInt("nba", val);

        bool capturer = false;

        CharactersItem monTetrok = CharactersManager.RecupCharacter("bubbledrok");

        if (monTetrok.isCapture == true )
        {
            capturer = true;
        }
        
        int quantite = 0;

        // Integer Random.Range excludes the maximum, so tirage is 0 to 9. With bubbledrok
        // captured, 0 to 5 gives 2 items (60%) and 6 to 9 gives 3 (40%); otherwise the yield is 1.
        int tirage = Random.Range(0,10);

        if (capturer == true)
        {
            if (tirage < 6)
            {
                quantite = 2;
            }
            if (tirage >= 6)
            {
                quantite = 3;
            } 
        }

        else { quantite = 1; }
        
        for (int i = 0; i < quantite; i ++)
        {
            int nbObj = i + 1;
            // Each item uses its own prefab, "fruit1" to "fruit3", parented to the well, with the
            // water sprite swapped in.
            GameObject card = Instantiate(Resources.Load("fruit" + nbObj, typeof(GameObject))) as GameObject;
            card.transform.SetParent(GetComponent<Transform>());
            SpriteRenderer spr = card.GetComponentInChildren<SpriteRenderer>();
            Sprite nouveauSprite = new Sprite();
            nouveauSprite = Resources.Load<Sprite>("Collectibles/eau");
            spr.sprite = nouveauSprite;
            saveInInventory("Eau");
        }

        if (!capturer)
        {
            level = GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().currentLevel.ToString();
            nbAff = PlayerPrefs.GetInt(level + "False");
            newAff = 0;

            // Hint texts show at most twice per level and capture state, and only on the PUITS
            // level; "[N]" in the text becomes the quantity.
            if (nbAff < 2 && level == "PUITS")
            {
                TextesManager.AfficheTexte(TextesManager.LoadTexte("puits002").Replace("[N]", quantite.ToString()));
                newAff = nbAff + 1;
                PlayerPrefs.SetInt(level + "False", newAff);
            }
        }

        if (capturer)
        {
            level = GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().currentLevel.ToString();
            nbAff = PlayerPrefs.GetInt(level + "True");
            newAff = 0;

            if (nbAff < 2 && level == "PUITS")
            {
                TextesManager.AfficheTexte(TextesManager.LoadTexte("puits003").Replace("[N]", quantite.ToString()));
                newAff = nbAff + 1;
                PlayerPrefs.SetInt(level + "True", newAff);
            }
        }
    }
    
    /// <summary>
    /// Adds one unit for each preset whose itemName matches and whose bookId is "none", and skips
    /// it once the held quantity reaches 10.
    /// </summary>
    void saveInInventory(string name)
    {

        // Item
        InventoryManager im = InventoryManager.Instance;
        Dictionary<long, InventoryItemPresets> presets = im.GetPresets();
        foreach (InventoryItemPresets p in presets.Values)
        {
            if (p != null)
            {
                if (p.itemName == name)
                {
                    // Livre d'inventaire
                    if (p.bookId == "none")
                    {
                        InventoryItem i = new InventoryItem(p);

                        i.quantity = 1;
                        if (InventoryManager.Instance.GetItemQuantity(p.itemName) < 10)
                        {
                            im.AddToInventory(i.id, 1);
                        }
                    }
                }
            }
        }
    }
}
