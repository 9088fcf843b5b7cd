/*
 * Opens a reward bag on click. It rolls a category and a reward, may grant a key or the
 * character's next trophy, and fills the remaining slots with random collectibles from a pool that
 * depends on the current character. Each reward is shown by instantiating a prefab named fruit1 to
 * fruit3 under the bag and setting its sprite, then granted through InventoryManager, with points
 * going to GamerManager. A character at evolution 4 who owns all six trophies gets a final trophy
 * and a level reload. The bag then refreshes the food inventory view and destroys its own
 * collider, sprite and rigidbody so it cannot be clicked again.
 */
using UnityEngine;
using System.Collections.Generic;

public class sac : MonoBehaviour {

    /// <summary>
    /// Set when a final trophy is granted, and checked near the end of the click to reload the
    /// level.
    /// </summary>
    bool finished;

    /// <summary>
    /// Unity calls this when the bag's collider is clicked.
    /// </summary>
    private void OnMouseDown()
    {
        // initialisation
        int randCategory;
        int randReward;
        int nbReward;

        CharactersItem currentCharacter = scene.CurrentCharacter;

        // choix des recompenses
        randCategory = Random.Range(0, 3);
        // Unity's integer Random.Range excludes the upper bound, so both rolls give 0, 1 or 2.
        // Category 2, one chance in three, is the special-reward case.
        randReward = Random.Range(0, 3);
        // nbReward is one more than the number of collectibles, because the loops run i from 1 to
        // nbReward - 1. A value of 3 gives two collectibles and leaves the fruit3 slot for the key
        // or trophy.
        nbReward = 3;

        // liste sac
        Dictionary<long, InventoryItem> dicSac = new Dictionary<long, InventoryItem>();
        Dictionary<long, InventoryItemPresets> dicAll = new Dictionary<long, InventoryItemPresets>();
        bool clefOk = false;
        bool trophOk = false;

        if (randCategory == 2 ) {
            // A key needs reward 0 and a stack of item 1500 below its maximum. Every other
            // category-2 roll, including a full key stack, becomes a trophy attempt.
            if (randReward == 0 && InventoryManager.Instance.GetItemQuantity(1500) < InventoryManager.Instance.GetMaxItemQuantity(1500))
            {
                clefOk = true;
                trophOk = false;
            }
            else
            {
                clefOk = false;
                trophOk = true;
                // Trophies this character already owns, fetched by category name. Their count
                // picks the next trophy number.
                dicSac = InventoryManager.Instance.GetItemsByCategory("trophee-"+currentCharacter.id);
            }
        }

        // No special reward was rolled, so a third collectible takes the fruit3 slot.
        if (!clefOk && !trophOk)
        {
            nbReward = 4;
        }

        if (clefOk) {
            GameObject inv = Instantiate(Resources.Load("fruit3", typeof(GameObject))) as GameObject;
            inv.transform.SetParent(transform);
            SpriteRenderer rend = inv.GetComponentInChildren<SpriteRenderer>();
            Sprite results = new Sprite();
            results = Resources.Load<Sprite>("Collectibles/key");
            rend.sprite = results;
            // The key is item 1500 and is worth 5 points. The message is skipped if another text
            // is already on screen.
            InventoryManager.Instance.AddToInventory(1500, 1);
            GamerManager.SetScore(5, currentCharacter.evolution);
            if (GameObject.Find("TextMessage(Clone)") == null)
            {
                TextesManager.Instance.AfficheTexte2("Bravo! tu as ramené une clé! Tu vas pouvoir ouvrir un coffre!");
            }
        } 

        // Trophies 1 to 6 are given in order. With two owned, number 3 is loaded as sprite
        // "trophee <id>3", looked up as preset "Trophee <id> 3", and worth 20 points.
        if (trophOk && dicSac.Count < 6) {
            GameObject inv = Instantiate(Resources.Load("fruit3", typeof(GameObject))) as GameObject;
            inv.transform.SetParent(transform);
            SpriteRenderer rend = inv.GetComponentInChildren<SpriteRenderer>();
            Sprite results = new Sprite();
            int numberTrophy = dicSac.Count + 1;
            results = Resources.Load<Sprite>("Collectibles/trophees " + currentCharacter.id + "/trophee " + currentCharacter.id + numberTrophy);
            rend.sprite = results;
            long idTrophy = 0;
            InventoryItemPresets tropItem = InventoryManager.Instance.GetItemPresets("Trophee " + currentCharacter.id + " " + numberTrophy);
            // If no preset matches the name, id 0 is added.
            if (tropItem != null) {
                idTrophy = tropItem.id;
            }
            InventoryManager.Instance.AddToInventory(idTrophy, 1);
            GamerManager.SetScore(20, currentCharacter.evolution);
            // The [character.id] placeholder in the text is filled with the character's display
            // name, not its id.
            TextesManager.Instance.AfficheTexte2(TextesManager.LoadTexte("bedroom004").Replace("[character.id]", currentCharacter.itemName));
        }

        // The three character blocks share one shape: a final-trophy check, then the collectible
        // loop with that character's item pool.
        if (currentCharacter.id == "cyclopass") {
            // When all six trophies are owned and item 5000 is not yet owned, evolution 4 earns
            // the seventh trophy in the fruit3 slot, plus items 5000 and 5100 and 50 points. Below
            // evolution 4, a third collectible is given instead.
            if (trophOk && dicSac.Count == 6 && InventoryManager.Instance.GetItemQuantity(5000) < 1)
            {
                if (currentCharacter.evolution == 4)
                {
                    GameObject inv = Instantiate(Resources.Load("fruit3", typeof(GameObject))) as GameObject;
                    inv.transform.SetParent(transform);
                    SpriteRenderer rend = inv.GetComponentInChildren<SpriteRenderer>();
                    Sprite results = new Sprite();
                    int numberTrophy = dicSac.Count + 1;
                    results = Resources.Load<Sprite>("Collectibles/trophees cyclopass/Trophee cyclopass" + 7);
                    rend.sprite = results;
                    InventoryManager.Instance.AddToInventory(5000, 1);
                    InventoryManager.Instance.AddToInventory(5100, 1);
                    finished = true;
                    GamerManager.SetScore(50, currentCharacter.evolution);
                }
                else
                {
                    nbReward = 4;
                }
            }
            // Each pass rolls an item and shows it in prefab fruit1, fruit2 or fruit3 by index. It
            // adds one to the inventory only while the owned quantity, looked up by display name,
            // is under 10, but the picture is shown even when nothing is added.
            for (int i = 1; i < nbReward; i++)
            {
                int randFruits = Random.Range(0, 5);
                string fruitName = string.Empty;
                long itemId = 0;
                string itemName = string.Empty;
                if (randFruits == 0)
                {
                    itemId = 104;
                    fruitName = "banana";
                    itemName = "Bananes";
                }
                if (randFruits == 1)
                {
                    itemId = 602;
                    fruitName = "cherry";
                    itemName = "Cerises";
                }
                if (randFruits == 2)
                {
                    itemId = 3304;
                    fruitName = "strawberry";
                    itemName = "Fraise";
                }
                if (randFruits == 3)
                {
                    itemId = 2804;
                    fruitName = "raspberry";
                    itemName = "Framboise";
                }
                if (randFruits == 4)
                {
                    itemId = 2509;
                    fruitName = "orange";
                    itemName = "Orange";
                }
                if (randFruits == 5)
                {
                    itemId = 1204;
                    fruitName = "green_apple";
                    itemName = "Pomme";
                }
                GameObject inv = Instantiate(Resources.Load("fruit"+i, typeof(GameObject))) as GameObject;
                inv.transform.SetParent(transform);
                SpriteRenderer rend = inv.GetComponentInChildren<SpriteRenderer>();
                Sprite results = new Sprite();
                results = Resources.Load<Sprite>("Collectibles/"+fruitName);
                rend.sprite = results;
                if (itemId != 0 && InventoryManager.Instance.GetItemQuantity(itemName) < 10)
                {
                    InventoryManager.Instance.AddToInventory(itemId, 1);
                }
            }
        }

        // Narborok's pool uses insects and water, and its final trophy comes with items 5800 and
        // 5900.
        if (currentCharacter.id == "narborok")
        {
            if (trophOk && dicSac.Count == 6 && InventoryManager.Instance.GetItemQuantity(5800) < 1)
            {
                if (currentCharacter.evolution == 4)
                {
                    GameObject inv = Instantiate(Resources.Load("fruit3", typeof(GameObject))) as GameObject;
                    inv.transform.SetParent(transform);
                    SpriteRenderer rend = inv.GetComponentInChildren<SpriteRenderer>();
                    Sprite results = new Sprite();
                    int numberTrophy = dicSac.Count + 1;
                    results = Resources.Load<Sprite>("Collectibles/trophees narborok/Trophee narborok" + 7);
                    rend.sprite = results;
                    InventoryManager.Instance.AddToInventory(5800, 1);
                    InventoryManager.Instance.AddToInventory(5900, 1);
                    finished = true;
                    GamerManager.SetScore(50, currentCharacter.evolution);
                }
                else
                {
                    nbReward = 4;
                }
            }
            for (int i = 1; i < nbReward; i++)
            {
                int randFruits = Random.Range(0, 6);
                string fruitName = string.Empty;
                long itemId = 0;
                string itemName = string.Empty;
                if (randFruits == 0)
                {
                    itemId = 208;
                    fruitName = "bee";
                    itemName = "Abeille";
                }
                if (randFruits == 1)
                {
                    itemId = 809;
                    fruitName = "fly";
                    itemName = "Mouche";
                }
                if (randFruits == 2)
                {
                    itemId = 1105;
                    fruitName = "grasshopper";
                    itemName = "Sauterelle";
                }
                if (randFruits == 3)
                {
                    itemId = 1604;
                    fruitName = "ladybird";
                    itemName = "Coccinelle";
                }
                if (randFruits == 4)
                {
                    itemId = 2104;
                    fruitName = "mosquito";
                    itemName = "Moustique";
                }
                if (randFruits == 5)
                {
                    itemId = 7700;
                    fruitName = "eau";
                    itemName = "Eau";
                }
                GameObject inv = Instantiate(Resources.Load("fruit" + i, typeof(GameObject))) as GameObject;
                inv.transform.SetParent(transform);
                SpriteRenderer rend = inv.GetComponentInChildren<SpriteRenderer>();
                Sprite results = new Sprite();
                results = Resources.Load<Sprite>("Collectibles/" + fruitName);
                rend.sprite = results;
                if (itemId != 0 && InventoryManager.Instance.GetItemQuantity(itemName) < 10)
                {
                    InventoryManager.Instance.AddToInventory(itemId, 1);
                }
            }
        }

        // Kryzelyf's pool is fish and insects, and its final trophy comes with items 6600 and
        // 6700.
        if (currentCharacter.id == "kryzelyf")
        {
            if (trophOk && dicSac.Count == 6 && InventoryManager.Instance.GetItemQuantity(6600) < 1)
            {
                if (currentCharacter.evolution == 4)
                {
                    GameObject inv = Instantiate(Resources.Load("fruit3", typeof(GameObject))) as GameObject;
                    inv.transform.SetParent(transform);
                    SpriteRenderer rend = inv.GetComponentInChildren<SpriteRenderer>();
                    Sprite results = new Sprite();
                    int numberTrophy = dicSac.Count + 1;
                    results = Resources.Load<Sprite>("Collectibles/trophees kryzelyf/Trophee kryzelyf" + 7);
                    rend.sprite = results;
                    InventoryManager.Instance.AddToInventory(6600, 1);
                    InventoryManager.Instance.AddToInventory(6700, 1);
                    finished = true;
                    GamerManager.SetScore(50, currentCharacter.evolution);
                }
                else
                {
                    nbReward = 4;
                }
            }
            for (int i = 1; i < nbReward; i++)
            {
                int randFruits = Random.Range(0, 5);
                string fruitName = string.Empty;
                long itemId = 0;
                string itemName = string.Empty;
                if (randFruits == 0)
                {
                    itemId = 405;
                    fruitName = "big_blue_fish";
                    itemName = "Poisson délicieux";
                }
                if (randFruits == 1)
                {
                    itemId = 1301;
                    fruitName = "green_fish";
                    itemName = "Poisson citron";
                }
                if (randFruits == 2)
                {
                    itemId = 1802;
                    fruitName = "little_blue_fish";
                    itemName = "Poisson bleu";
                }
                if (randFruits == 3)
                {
                    itemId = 3707;
                    fruitName = "little_fish";
                    itemName = "Petit poisson";
                }
                if (randFruits == 4)
                {
                    itemId = 1105;
                    fruitName = "grasshopper";
                    itemName = "Sauterelle";
                }
                if (randFruits == 5)
                {
                    itemId = 2104;
                    fruitName = "mosquito";
                    itemName = "Moustique";
                }
                GameObject inv = Instantiate(Resources.Load("fruit"+i, typeof(GameObject))) as GameObject;
                inv.transform.SetParent(transform);
                SpriteRenderer rend = inv.GetComponentInChildren<SpriteRenderer>();
                Sprite results = new Sprite();
                results = Resources.Load<Sprite>("Collectibles/"+fruitName);
                rend.sprite = results;
                if (itemId!=0 && InventoryManager.Instance.GetItemQuantity(itemName) < 10)
                {
                    InventoryManager.Instance.AddToInventory(itemId, 1);
                }
            }
        }

        if (finished)
        {
            // Reloads the current level after a final trophy. The remaining lines still run in
            // this call.
            LoadingManager.Instance.LoadLevel(LoadingManager.Instance.currentLevel, true);
        }

        // Rebuilds the food list so the newly added items appear.
        GameObject.Find("ScrollRectFood").GetComponentInChildren<InventoryUILoader>().InitInventoryLayout();
        // Destroying the collider stops further clicks on the bag. The reward objects are children
        // of this transform and stay.
        Destroy(GetComponent<BoxCollider>());
        Destroy(GetComponent<SpriteRenderer>());
        Destroy(GetComponent<Rigidbody>());
    }
}
