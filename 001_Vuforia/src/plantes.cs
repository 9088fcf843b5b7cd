/*
 * Harvests a garden plant on click. The hole is found by the parent object's name, and its seed
 * name picks the fruit item and the sprite. One to three fruits are spawned and added to the
 * inventory, the hole is freed, and the plant sprite fades out. The component then removes itself,
 * so each plant is harvested once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class plantes : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void OnMouseDown()
	{

        // The parent's name is the hole id; an unknown id gives an empty holesItems whose plant
        // matches no seed.
        holesItems itm = GameObject.Find("_holesManager").GetComponent<holesManager>().RecupHoles(transform.parent.name);

        string nomplante = string.Empty;
        string mobileName = string.Empty;

        // A seed that is not listed here leaves both names empty.
        if(itm.plante == "Graine de banane")
        {
            nomplante = "Bananes";
            mobileName = "banana";
        }
        if (itm.plante == "Graine de cerise")
        {
            nomplante = "Cerises";
            mobileName = "cherry";
        }
        if (itm.plante == "Graine de fraise")
        {
            nomplante = "Fraise";
            mobileName = "strawberry";
        }
        if (itm.plante == "Graine de framboise")
        {
            nomplante = "Framboise";
            mobileName = "raspberry";
        }
        if (itm.plante == "Graine d'orange")
        {
            nomplante = "Orange";
            mobileName = "orange";
        }
        if (itm.plante == "Graine de pomme")
        {
            nomplante = "Pomme";
            mobileName = "green_apple";
        }

        bool capturer = false;

        CharactersItem monTetrok = CharactersManager.RecupCharacter("epouvante");

        if (monTetrok.isCapture == true)
        {
            capturer = true;
        }
        
        int quantite = 0;
        // tirage is 0 to 9 because the integer maximum is excluded. With "epouvante" captured, 0
        // to 1 gives 2 fruits (20%) and 2 to 9 gives 3 (80%). Otherwise tirage is always below 10,
        // so the quantity is always 1.
        int tirage = Random.Range(0, 10);

        if (capturer == true)
        {
            if (tirage < 2)
            {
                quantite = 2;
            }
            if (tirage >= 2)
            {
                quantite = 3;
            }
        }

        else 
        {
            if (tirage < 10) { quantite = 1; }
            if (tirage > 9) { quantite = 2; }
        }
		LogUtils.LogDebug ("Quantite : " + quantite);
        for (int i = 0; i < quantite; i++)
        {   

            int nbObj = i + 1;
            GameObject card = Instantiate(Resources.Load("fruit" + nbObj, typeof(GameObject))) as GameObject;
            card.transform.SetParent(GetComponent<Transform>());
            SpriteRenderer spr = card.GetComponentInChildren<SpriteRenderer>();
            Sprite nouveauSprite = new Sprite();
            nouveauSprite = Resources.Load<Sprite>("Collectibles/" + mobileName);
            spr.sprite = nouveauSprite;
            saveInInventory(nomplante);
        }
		// The hole is freed immediately, before the fade finishes.
		GameObject.Find("_holesManager").GetComponent<holesManager>().RecolteInHole(transform.parent.name);
		StartCoroutine(recolte ());

	}


	IEnumerator recolte()
	{

		//FadeOut Sprite
		float opacity = 1f;

		// Eleven steps of 0.1 take opacity from 1 down to about -0.1, so the sprite ends fully
		// transparent.
		for (int j = 0; j <= 10; j ++) 
		{
			opacity = opacity - 0.1f;
			GetComponent<Transform>().GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, opacity);
			yield return new WaitForSeconds(0.01f);
		}
        // After the fade, the renderer gets an empty sprite and is reset to full alpha.
        GetComponent<Transform>().GetComponent<SpriteRenderer>().sprite = new Sprite();
        GetComponent<Transform>().GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        Component.Destroy(GetComponent<Transform>().GetComponent<plantes>());

	}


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
        // After the items are added, the food inventory list is rebuilt so the new fruit appears.
        GameObject.Find("ScrollRectFood").GetComponentInChildren<InventoryUILoader>().InitInventoryLayout();
    }
}
