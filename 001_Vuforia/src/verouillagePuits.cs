/*
 * Locks the well panorama entry from the narborok record and the inventory: it stays open only
 * when that character has evolved past 0 and an item with id 3500 is held.
 */
using System.Collections.Generic;
using UnityEngine;

// script vérouillage des niveaux
// Puits
// Script verouillage puits: - verification d'évolution.
//                            - vérification de l'inventaire, présences de l'objet à downloader
public class verouillagePuits : MonoBehaviour {
    void Start() {
        CharactersItem curChar = CharactersManager.RecupCharacter("narborok");
        Dictionary<long, InventoryItem> items = new Dictionary<long, InventoryItem>();
        items = InventoryManager.Instance.GetItems();
        bool find = false;
        // An empty inventory leaves find false, so even an evolved character stays locked;
        // otherwise every item is scanned for id 3500.
        if (items.Count == 0) {
            find = false;
        }
        else {
            foreach (InventoryItem newItem in items.Values) {
                if (newItem.id == 3500) {
                    find = true;
                }
            }
        }

        // Locking clears the object's tag and puts "panorama/puits-close" on the SpriteRenderer
        // found on the object or its children.
        if (curChar.evolution == 0 || (curChar.evolution > 0 && !find)) {
            this.tag = "Untagged";

            SpriteRenderer formSwitch = gameObject.GetComponentInChildren<SpriteRenderer>();
            Sprite formSwitchS = new Sprite();
            formSwitchS = Resources.Load<Sprite>("panorama/puits-close");
            formSwitch.sprite = formSwitchS;
        }
    }
}
