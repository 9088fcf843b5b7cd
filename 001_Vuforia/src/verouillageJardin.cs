/*
 * Locks the garden panorama entry from the cyclopass record and the inventory: it stays open only
 * when that character has evolved past 0 and an item with id 3100 is held.
 */
using System.Collections.Generic;
using UnityEngine;

// script vérouillage des niveaux
// Jardin
// Script verouillage jardin: - verification d'évolution.
//                            - vérification de l'inventaire, présences de l'objet à downloader
public class verouillageJardin : MonoBehaviour {
    void Start() {
        CharactersItem curChar = CharactersManager.RecupCharacter("cyclopass");
        Dictionary<long, InventoryItem> items = new Dictionary<long, InventoryItem>();
        items = InventoryManager.Instance.GetItems();
        bool find = false;
        // An empty inventory leaves find false, so even an evolved character stays locked;
        // otherwise every item is scanned for id 3100.
        if (items.Count == 0) {
            find = false;
        }
        else {
            foreach (InventoryItem newItem in items.Values) {
                if (newItem.id == 3100) {
                    find = true;
                }
            }
        }

        // Locking clears the object's tag and puts "panorama/jardin-close" on the SpriteRenderer
        // found on the object or its children.
        if (curChar.evolution == 0 || (curChar.evolution > 0 && !find)) {
            this.tag = "Untagged";

            SpriteRenderer formSwitch = gameObject.GetComponentInChildren<SpriteRenderer>();
            Sprite formSwitchS = new Sprite();
            formSwitchS = Resources.Load<Sprite>("panorama/jardin-close");
            formSwitch.sprite = formSwitchS;
        }
    }
}
