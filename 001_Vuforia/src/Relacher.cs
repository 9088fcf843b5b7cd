using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Confirm/decline handler for releasing the companion whose id is set in the inspector. Oui
/// resets, saves, removes tickets and reloads scene 0. Non fades the message out.
/// </summary>
public class Relacher : MonoBehaviour {

    /// <summary>
    /// Must equal a CharactersItem id. Tickets are removed only for the three ids checked in Oui;
    /// any other id gets the reset alone.
    /// </summary>
    public string id;
    CanvasGroup message;

    public void Non()
    {
        // Looks up the dialog by its instantiated clone name, so the first object with that name
        // is the one faded.
        message = GameObject.Find("TextMessage(Clone)").GetComponent<CanvasGroup>();
        if (message != null)
        {
            StartCoroutine(fadeout());
        }

    }

    IEnumerator fadeout()
    {
        // 50 steps of 0.02 take alpha from 1 to 0. Each wait lasts at least a frame, so the fade
        // takes 0.5 s or more, depending on frame rate.
        for (int i = 0; i < 50; i++)
        {
            yield return new WaitForSeconds(0.01f);
            message.alpha -= 0.02f;
        }
        // Removes the whole GameObject, not just the CanvasGroup.
        Destroy(GameObject.Find("TextMessage(Clone)"));
    }

    public void Oui()
    {
        CharactersItemPresets p = CharactersManager.RecupCharacterPreset(this.id);
        List<CharactersItem> cList = CharactersManager.curCharactersItems;
        // Only the first entry with this id is replaced. With no match the list is saved
        // unchanged.
        for (int i = 0; i<cList.Count; ++i)
        {
            if (cList[i].id == this.id)
            {
                cList[i] = new CharactersItem(p);
                break;
            }
        }
        // Written back before SaveCharacters so the save includes the reset entry.
        CharactersManager.curCharactersItems = cList;
        CharactersManager.SaveCharacters();
        bool rem;
        //liste des id des tickets de chaque perso
        if (this.id == "cyclopass") {
            //id ticket quad major
            rem = InventoryManager.Instance.RemoveFromInventory(4400, 1);
            //id ticket quad infamia
            rem = InventoryManager.Instance.RemoveFromInventory(4500, 1);
            //id ticket quad havoc
            rem = InventoryManager.Instance.RemoveFromInventory(4600, 1);
            //id ticket quad bane
            rem = InventoryManager.Instance.RemoveFromInventory(4700, 1);
            //id ticket quad paragon
            rem = InventoryManager.Instance.RemoveFromInventory(4800, 1);
            //id ticket quad computer
            rem = InventoryManager.Instance.RemoveFromInventory(4900, 1);
            //id ticket quad bastion
            rem = InventoryManager.Instance.RemoveFromInventory(5000, 1);
            //id ticket quad aurora
            rem = InventoryManager.Instance.RemoveFromInventory(5100, 1);
            //id ticket mission bane
            rem = InventoryManager.Instance.RemoveFromInventory(6800, 1);
            //id ticket mission havoc
            rem = InventoryManager.Instance.RemoveFromInventory(6900, 1);
            //id ticket mission infamia
            rem = InventoryManager.Instance.RemoveFromInventory(7000, 1);
        }
        if (this.id == "narborok") {
            //id ticket quad shadow
            rem = InventoryManager.Instance.RemoveFromInventory(5200, 1);
            //id ticket quad visifodere
            rem = InventoryManager.Instance.RemoveFromInventory(5300, 1);
            //id ticket quad desert
            rem = InventoryManager.Instance.RemoveFromInventory(5400, 1);
            //id ticket quad fleche noire
            rem = InventoryManager.Instance.RemoveFromInventory(5500, 1);
            //id ticket quad paragon
            rem = InventoryManager.Instance.RemoveFromInventory(5600, 1);
            //id ticket quad computer
            rem = InventoryManager.Instance.RemoveFromInventory(5700, 1);
            //id ticket quad bastion
            rem = InventoryManager.Instance.RemoveFromInventory(5800, 1);
            //id ticket quad aurora
            rem = InventoryManager.Instance.RemoveFromInventory(5900, 1);
            //id ticket mission shadow
            rem = InventoryManager.Instance.RemoveFromInventory(7100, 1);
            //id ticket mission desert
            rem = InventoryManager.Instance.RemoveFromInventory(7200, 1);
            //id ticket mission fleche noire
            rem = InventoryManager.Instance.RemoveFromInventory(7300, 1);
        }
        if (this.id == "kryzelyf") {
            //id ticket quad firefly
            rem = InventoryManager.Instance.RemoveFromInventory(6000, 1);
            //id ticket quad jaguar
            rem = InventoryManager.Instance.RemoveFromInventory(6100, 1);
            //id ticket quad stellaris
            rem = InventoryManager.Instance.RemoveFromInventory(6200, 1);
            //id ticket quad scythe
            rem = InventoryManager.Instance.RemoveFromInventory(6300, 1);
            //id ticket quad valaryo
            rem = InventoryManager.Instance.RemoveFromInventory(6400, 1);
            //id ticket quad hydra
            rem = InventoryManager.Instance.RemoveFromInventory(6500, 1);
            //id ticket quad dragon
            rem = InventoryManager.Instance.RemoveFromInventory(6600, 1);
            //id ticket quad pegase
            rem = InventoryManager.Instance.RemoveFromInventory(6700, 1);
            //id ticket mission firefly
            rem = InventoryManager.Instance.RemoveFromInventory(7400, 1);
            //id ticket mission jaguar
            rem = InventoryManager.Instance.RemoveFromInventory(7500, 1);
            //id ticket mission stellaris
            rem = InventoryManager.Instance.RemoveFromInventory(7600, 1);
        }
        // Runs last so the save and ticket removals finish before this scene is replaced by build
        // index 0.
        Application.LoadLevel(0);
    }


}
