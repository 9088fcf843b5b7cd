/*
 * Runs one fight on a hold-and-release button. While it is held, Update swings a power gauge
 * between 0 and 100 and raises a mixer pitch. On release, OnPointerUp calls AttaquerEnnemie to cut
 * the enemy's health scrollbar, then starts AttaquerPlayer, which counterattacks after two seconds
 * and unlocks the button. After each release both bars are checked: an empty enemy bar brings a
 * capture popup or a return button and saves the character, and an empty player bar zeroes its
 * stats and sends it back to a level chosen by id and evolution. Start must run first, because it
 * finds the characters and bars used everywhere else.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

/// <summary>
/// Must sit on the button's own object, which carries the Image recoloured on each press and the
/// AudioSource played while charging.
/// </summary>
public class combat : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Number of times the fight tutorial text has been shown, read from the PlayerPrefs key
    /// "FightButton" in Start.
    /// </summary>
    int nbAff;
    /// <summary>
    /// Next value stored under "FightButton". It stays 0 and is not saved once the text has been
    /// shown twice.
    /// </summary>
    int newAff;

    /// <summary>
    /// Current power. Update moves it in steps of 5 between 0 and 100 while charging, and release
    /// resets it to 0. Multiples of 5 stay exact in float, so the == 100 and == 0 checks in Update
    /// are reached.
    /// </summary>
    float puissance;
    /// <summary>
    /// Set by a press accepted while actif is true, or by AttaquerPlayer on a defeat. OnPointerUp
    /// ignores releases when it is false, so a refused press has no effect.
    /// </summary>
    bool dejaActif;
    /// <summary>
    /// Gauge object whose y scale shows puissance / 100.
    /// </summary>
    GameObject ObjectPuissance;
    /// <summary>
    /// Enemy health bar. Its Scrollbar size is the enemy's remaining health, and 0 or less counts
    /// as defeat.
    /// </summary>
    GameObject ObjectBarreDeSante;
    /// <summary>
    /// Player health bar, picked in Start by the selected character's evolution, e.g.
    /// "Barre-de-sante-2" for evolution 2.
    /// </summary>
    GameObject ObjectBarreDeSanteChar;

    /// <summary>
    /// True while the button is not held. Update changes nothing then.
    /// </summary>
    bool stop = true;

    /// <summary>
    /// Mixer whose exposed "pitch" parameter Update sets on each charging frame.
    /// </summary>
    public AudioMixer masterMixer;

    /// <summary>
    /// Pitch sent to the mixer. Each press resets it to 1 and each 5 points of power move it by
    /// 0.02, so it peaks near 1.4 when puissance reaches 100.
    /// </summary>
    float pitch = 0.5f;

    /// <summary>
    /// Replaced in Start by the character looked up from the tagged enemy object's name.
    /// </summary>
    public CharactersItem enemy = new CharactersItem();

    /// <summary>
    /// The selected character. When the fight ends it is copied back into
    /// CharactersManager.curCharactersItems and saved.
    /// </summary>
    CharactersItem player = new CharactersItem();
    /// <summary>
    /// Inventory entries for the three capture slots. They are filled when a catchable enemy is
    /// beaten and used only to read owned quantities.
    /// </summary>
    InventoryItem Objetc1 = new InventoryItem();
    InventoryItem Objetc2 = new InventoryItem();
    InventoryItem Objetc3 = new InventoryItem();

    /// <summary>
    /// Gauge direction: "plus" climbs and "moins" falls. It is not reset on release, but Update
    /// switches it to "plus" whenever puissance is 0.
    /// </summary>
    string operateur = "plus";

    /// <summary>
    /// Whether a new press is accepted. Release clears it and the end of AttaquerPlayer sets it
    /// again, so no attack can start during a counterattack.
    /// </summary>
    bool actif = true;

    /// <summary>
    /// Starts charging: it clears stop so Update moves the gauge, plays the button's sound and
    /// tints it red.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (actif)
        {
            dejaActif = true;
            stop = false;

            gameObject.GetComponent<AudioSource>().Play();

            // Each charge starts its pitch at 1, whatever value the previous charge ended at.
            pitch = 1;

            GetComponent<Image>().color = new Color(1f, 0.1f, 0.1f, 1f);
        }
    }

    /// <summary>
    /// Resolves a press. It applies the player's hit with the power reached, schedules the
    /// counterattack if the enemy survives and resets the gauge. Then it settles the fight if a
    /// health bar is empty, checking the enemy before the player. AttaquerPlayer calls it again
    /// with dejaActif set in order to settle a defeat.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (dejaActif)
        {
            dejaActif = false;
            // Locks the button until AttaquerPlayer unlocks it. After a won fight the coroutine is
            // not started, so the button stays locked.
            actif = false;

            GetComponent<Image>().color = new Color(0.22f, 0.22f, 0.22f, 0.5f);

            stop = true;

            GetComponent<AudioSource>().Stop();

            // The hit reads puissance before the reset below, so the reset has to come after this
            // call.
            AttaquerEnnemie();

            // No counterattack is started against a beaten enemy.
            if (ObjectBarreDeSante.GetComponent<Scrollbar>().size > 0)
            {
                StartCoroutine(AttaquerPlayer());
            }

            ObjectPuissance.transform.localScale = new Vector3(1, 0, 1);

            puissance = 0;

            //ennemi mort
            if (ObjectBarreDeSante.GetComponent<Scrollbar>().size <= 0)
            {
                // Enemy beaten: the fight music is muted and the victory music turned up, then the
                // code branches on the enemy's catchable field. A value other than "vrai" or
                // "faux" goes no further.
                GameObject.Find("son-combat").GetComponent<AudioSource>().volume = 0;
                GameObject.Find("son-combat-gagne").GetComponent<AudioSource>().volume = 1;

                // Catchable enemy: shows the victory text with a popup of three item slots, then
                // hides the fight screen instead of destroying it.
                if (enemy.catchable == "vrai")
                {
                    TextesManager.AfficheTexte(TextesManager.LoadTexte("exploration004").Replace("[character.id]", player.id).Replace("[enemy.id]", enemy.itemName));

                    // The popup is parented to the object named "TextMessage(Clone)", found by
                    // name, so that object must exist when this line runs.
                    GameObject PopUp = (GameObject)Instantiate(Resources.Load("Objects", typeof(GameObject)));
                    PopUp.transform.parent = (GameObject.Find("TextMessage(Clone)")).transform;
                    PopUp.transform.localPosition = new Vector3(0, -99, 0);

                    Sprite imageObject1 = new Sprite();
                    Sprite imageObject2 = new Sprite();
                    Sprite imageObject3 = new Sprite();

                    // Item ids for the three slots: slots 1 and 2 depend on the player and slot 3
                    // on the enemy. Any id not matched below leaves its slot at 0.
                    long numeroObject1 = 0;
                    long numeroObject2 = 0;
                    long numeroObject3 = 0;

                    // Level handed to the capture button. It stays 1 unless the enemy block below
                    // raises it.
                    int level = 1;
                    // For this enemy, slot 3 is item 29. Level becomes 8 when the "kryzelyf"
                    // character has evolution above 0 and item 700 is in the inventory. Evolution
                    // 0, or an evolved character without item 700, gives level 1.
                    if (enemy.id == "aquapass")
                    {
                        imageObject3 = Resources.Load<Sprite>("Collectibles/red_fish");
                        numeroObject3 = 29;

                        CharactersItem kryzelyfarm = CharactersManager.RecupCharacter("kryzelyf");

                        Dictionary<long, InventoryItem> invetoryItems = new Dictionary<long, InventoryItem>();
                        invetoryItems = InventoryManager.Instance.GetItems();
                        // Scans every inventory entry for item id 700. An empty inventory gives
                        // the same false result as no match.
                        bool get = false;
                        if (invetoryItems.Count == 0)
                        {
                            get = false;
                        }
                        else
                        {
                            foreach (InventoryItem i in invetoryItems.Values)
                            {
                                if (i.id == 700)
                                {
                                    get = true;
                                }
                            }
                        }


                        if (kryzelyfarm.evolution == 0 || (kryzelyfarm.evolution > 0 && !get))
                        {
                            level = 1;
                        }
                        else
                        {
                            level = 8;
                        }

                    }
                    // Same rule as above: slot 3 is item 3, and level 7 needs "narborok" evolved
                    // with item 3500 owned.
                    if (enemy.id == "bubbledrok")
                    {
                        imageObject3 = Resources.Load<Sprite>("Collectibles/beetle");
                        numeroObject3 = 3;

                        CharactersItem narborokageant = CharactersManager.RecupCharacter("narborok");

                        Dictionary<long, InventoryItem> invetoryItems = new Dictionary<long, InventoryItem>();
                        invetoryItems = InventoryManager.Instance.GetItems();
                        bool get = false;
                        if (invetoryItems.Count == 0)
                        {
                            get = false;
                        }
                        else
                        {
                            foreach (InventoryItem i in invetoryItems.Values)
                            {
                                if (i.id == 3500)
                                {
                                    get = true;
                                }
                            }
                        }


                        if (narborokageant.evolution == 0 || (narborokageant.evolution > 0 && !get))
                        {
                            level = 1;
                        }
                        else
                        {
                            level = 7;
                        }
                    }
                    // Same rule: slot 3 is item 36, and level 6 needs "cyclopass" evolved with
                    // item 3100 owned.
                    if (enemy.id == "epouvante")
                    {
                        imageObject3 = Resources.Load<Sprite>("Collectibles/watermelon");
                        numeroObject3 = 36;

                        CharactersItem cyclopassarm = CharactersManager.RecupCharacter("cyclopass");

                        Dictionary<long, InventoryItem> invetoryItems = new Dictionary<long, InventoryItem>();
                        invetoryItems = InventoryManager.Instance.GetItems();
                        bool get = false;
                        if (invetoryItems.Count == 0)
                        {
                            get = false;
                        }
                        else
                        {
                            foreach (InventoryItem i in invetoryItems.Values)
                            {
                                if (i.id == 3100)
                                {
                                    get = true;
                                }
                            }
                        }


                        if (cyclopassarm.evolution == 0 || (cyclopassarm.evolution > 0 && !get))
                        {
                            level = 1;
                        }
                        else
                        {
                            level = 6;
                        }
                    }


                    // Slots 1 and 2 come from two independent rolls over this player's six items,
                    // so both slots can hold the same item. Integer Random.Range excludes its
                    // upper bound, giving 0 to 5.
                    if (player.id == "cyclopass")
                    {
                        int rndObject1 = UnityEngine.Random.Range(0, 6);
                        string petitObject1 = string.Empty;
                        long numObject1 = 0;
                        string nomObject1 = string.Empty;
                        if (rndObject1 == 0) { numObject1 = 1; petitObject1 = "banana"; nomObject1 = "Bananes"; }
                        if (rndObject1 == 1) { numObject1 = 6; petitObject1 = "cherry"; nomObject1 = "Cerises"; }
                        if (rndObject1 == 2) { numObject1 = 33; petitObject1 = "strawberry"; nomObject1 = "Fraise"; }
                        if (rndObject1 == 3) { numObject1 = 28; petitObject1 = "raspberry"; nomObject1 = "Framboise"; }
                        if (rndObject1 == 4) { numObject1 = 25; petitObject1 = "orange"; nomObject1 = "Orange"; }
                        if (rndObject1 == 5) { numObject1 = 12; petitObject1 = "green_apple"; nomObject1 = "Pomme"; }

                        int rndObject2 = UnityEngine.Random.Range(0, 6);
                        string petitObject2 = string.Empty;
                        long numObject2 = 0;
                        string nomObject2 = string.Empty;
                        if (rndObject2 == 0) { numObject2 = 1; petitObject2 = "banana"; nomObject2 = "Bananes"; }
                        if (rndObject2 == 1) { numObject2 = 6; petitObject2 = "cherry"; nomObject2 = "Cerises"; }
                        if (rndObject2 == 2) { numObject2 = 33; petitObject2 = "strawberry"; nomObject2 = "Fraise"; }
                        if (rndObject2 == 3) { numObject2 = 28; petitObject2 = "raspberry"; nomObject2 = "Framboise"; }
                        if (rndObject2 == 4) { numObject2 = 25; petitObject2 = "orange"; nomObject2 = "Orange"; }
                        if (rndObject2 == 5) { numObject2 = 12; petitObject2 = "green_apple"; nomObject2 = "Pomme"; }

                        numeroObject1 = numObject1;
                        numeroObject2 = numObject2;
                        imageObject1 = Resources.Load<Sprite>("Collectibles/" + petitObject1);
                        imageObject2 = Resources.Load<Sprite>("Collectibles/" + petitObject2);
                    }

                    // Same two independent rolls, over this player's own six items.
                    if (player.id == "narborok")
                    {
                        int rndObject1 = UnityEngine.Random.Range(0, 6);
                        string petitObject1 = string.Empty;
                        long numObject1 = 0;
                        string nomObject1 = string.Empty;
                        if (rndObject1 == 0) { numObject1 = 2; petitObject1 = "bee"; nomObject1 = "Abeille"; }
                        if (rndObject1 == 1) { numObject1 = 8; petitObject1 = "fly"; nomObject1 = "Mouche"; }
                        if (rndObject1 == 2) { numObject1 = 11; petitObject1 = "grasshopper"; nomObject1 = "Sauterelle"; }
                        if (rndObject1 == 3) { numObject1 = 16; petitObject1 = "ladybird"; nomObject1 = "Coccinelle"; }
                        if (rndObject1 == 4) { numObject1 = 21; petitObject1 = "mosquito"; nomObject1 = "Moustique"; }
                        if (rndObject1 == 5) { numObject1 = 77; petitObject1 = "eau"; nomObject1 = "Eau"; }

                        int rndObject2 = UnityEngine.Random.Range(0, 6);
                        string petitObject2 = string.Empty;
                        long numObject2 = 0;
                        string nomObject2 = string.Empty;
                        if (rndObject2 == 0) { numObject2 = 2; petitObject2 = "bee"; nomObject2 = "Abeille"; }
                        if (rndObject2 == 1) { numObject2 = 8; petitObject2 = "fly"; nomObject2 = "Mouche"; }
                        if (rndObject2 == 2) { numObject2 = 11; petitObject2 = "grasshopper"; nomObject2 = "Sauterelle"; }
                        if (rndObject2 == 3) { numObject2 = 16; petitObject2 = "ladybird"; nomObject2 = "Coccinelle"; }
                        if (rndObject2 == 4) { numObject2 = 21; petitObject2 = "mosquito"; nomObject2 = "Moustique"; }
                        if (rndObject2 == 5) { numObject2 = 77; petitObject2 = "eau"; nomObject2 = "Eau"; }

                        numeroObject1 = numObject1;
                        numeroObject2 = numObject2;
                        imageObject1 = Resources.Load<Sprite>("Collectibles/" + petitObject1);
                        imageObject2 = Resources.Load<Sprite>("Collectibles/" + petitObject2);
                    }

                    // Same two rolls over this player's items. Each slot uses its own id table.
                    if (player.id == "kryzelyf")
                    {
                        int rndObject1 = UnityEngine.Random.Range(0, 6);
                        string petitObject1 = string.Empty;
                        long numObject1 = 0;
                        string nomObject1 = string.Empty;

                        if (rndObject1 == 0) { numObject1 = 405; petitObject1 = "big_blue_fish"; nomObject1 = "Poisson délicieux"; }
                        if (rndObject1 == 1) { numObject1 = 1301; petitObject1 = "green_fish"; nomObject1 = "Poisson citron"; }
                        if (rndObject1 == 2) { numObject1 = 1802; petitObject1 = "little_blue_fish"; nomObject1 = "Poisson bleu"; }
                        if (rndObject1 == 3) { numObject1 = 37; petitObject1 = "little_fish"; nomObject1 = "Petit poisson"; }
                        if (rndObject1 == 4) { numObject1 = 11; petitObject1 = "grasshopper"; nomObject1 = "Sauterelle"; }
                        if (rndObject1 == 5) { numObject1 = 21; petitObject1 = "mosquito"; nomObject1 = "Moustique"; }

                        int rndObject2 = UnityEngine.Random.Range(0, 6);
                        string petitObject2 = string.Empty;
                        long numObject2 = 0;
                        string nomObject2 = string.Empty;

                        if (rndObject2 == 0) { numObject2 = 4; petitObject2 = "big_blue_fish"; nomObject2 = "Poisson délicieux"; }
                        if (rndObject2 == 1) { numObject2 = 13; petitObject2 = "green_fish"; nomObject2 = "Poisson citron"; }
                        if (rndObject2 == 2) { numObject2 = 18; petitObject2 = "little_blue_fish"; nomObject2 = "Poisson bleu"; }
                        if (rndObject2 == 3) { numObject2 = 37; petitObject2 = "little_fish"; nomObject2 = "Petit poisson"; }
                        if (rndObject2 == 4) { numObject2 = 11; petitObject2 = "grasshopper"; nomObject2 = "Sauterelle"; }
                        if (rndObject2 == 5) { numObject2 = 21; petitObject2 = "mosquito"; nomObject2 = "Moustique"; }

                        numeroObject1 = numObject1;
                        numeroObject2 = numObject2;
                        imageObject1 = Resources.Load<Sprite>("Collectibles/" + petitObject1);
                        imageObject2 = Resources.Load<Sprite>("Collectibles/" + petitObject2);
                    }

                    // A slot that was not assigned above keeps the sprite created at the start of
                    // this block.
                    GameObject.Find("Object1").GetComponent<Image>().sprite = imageObject1;
                    GameObject.Find("Object2").GetComponent<Image>().sprite = imageObject2;
                    GameObject.Find("Object3").GetComponent<Image>().sprite = imageObject3;

                    // Slots left at 0 mean a player or enemy id not listed above; GetItem is still
                    // called with 0. An item not owned counts as none of it.
                    Objetc1 = InventoryManager.Instance.GetItem(numeroObject1) ?? new InventoryItem(numeroObject1, 0);
                    Objetc2 = InventoryManager.Instance.GetItem(numeroObject2) ?? new InventoryItem(numeroObject2, 0);
                    Objetc3 = InventoryManager.Instance.GetItem(numeroObject3) ?? new InventoryItem(numeroObject3, 0);

                    // Quantities come from GetItemQuantity and replace whatever quantity the
                    // fetched item held.
                    Objetc1.quantity = InventoryManager.Instance.GetItemQuantity(numeroObject1);
                    Objetc2.quantity = InventoryManager.Instance.GetItemQuantity(numeroObject2);
                    Objetc3.quantity = InventoryManager.Instance.GetItemQuantity(numeroObject3);

                    // The popup is found by its clone name. Its boutonCapture receives the enemy,
                    // the three slot ids and the level, with capture switched on by default.
                    GameObject popUpObjet = GameObject.Find("Objects(Clone)");

                    popUpObjet.GetComponentInChildren<boutonCapture>().enemy = enemy;
                    popUpObjet.GetComponentInChildren<boutonCapture>().Objetc1 = numeroObject1;
                    popUpObjet.GetComponentInChildren<boutonCapture>().Objetc2 = numeroObject2;
                    popUpObjet.GetComponentInChildren<boutonCapture>().Objetc3 = numeroObject3;
                    popUpObjet.GetComponentInChildren<boutonCapture>().level = level;
                    popUpObjet.GetComponentInChildren<boutonCapture>().capture = true;

                    // Capture needs at least one of each slot's item. If any quantity is 0, the
                    // button reads "RETOUR" and capture is switched off; e.g. quantities 2, 0 and
                    // 1 switch it off.
                    if (Objetc1.quantity == 0 || Objetc2.quantity == 0 || Objetc3.quantity == 0)
                    {
                        GameObject.Find("Objects(Clone)").GetComponentInChildren<Text>().text = "RETOUR";
                        popUpObjet.GetComponentInChildren<boutonCapture>().capture = false;
                    }

                    // Hides the "non-dispo" overlay of each slot whose item is owned.
                    // GameObject.Find sees only active objects, so each overlay must still be
                    // active when this runs.
                    if (Objetc1.quantity != 0)
                    {
                        GameObject.Find("non-dispo1").SetActive(false);
                    }

                    if (Objetc2.quantity != 0)
                    {
                        GameObject.Find("non-dispo2").SetActive(false);
                    }

                    if (Objetc3.quantity != 0)
                    {
                        GameObject.Find("non-dispo3").SetActive(false);
                    }

                    Destroy(GameObject.Find("Fermer"));

                    // Marks the character as on an excursion started now, with its position set to
                    // currentLevel's text plus "_LEVEL". It is then written over the matching list
                    // entry and saved.
                    player.isExcurtion = true;
                    player.lastExcurtion = System.DateTime.Now;
                    player.CurrentPosition = LoadingManager.Instance.currentLevel + "_LEVEL";

                    // Replaces every list entry with the same id. With no match nothing is
                    // replaced, but SaveCharacters still runs.
                    for (int i = 0; i < CharactersManager.curCharactersItems.Count; i++)
                    {
                        if (CharactersManager.curCharactersItems[i].id == player.id)
                        {
                            CharactersManager.curCharactersItems[i] = player;
                        }
                    }

                    CharactersManager.SaveCharacters();

                    // Removes the health bar, the enemy model and the player model. The player
                    // model's clone name joins id, "-level-" and evolution, e.g.
                    // "cyclopass-level-2(Clone)".
                    Destroy(GameObject.Find("barre_de_vie(Clone)"));
                    Destroy(GameObject.Find(enemy.id + "(Clone)"));
                    Destroy(GameObject.Find(player.id + "-level-" + player.evolution + "(Clone)"));

                    // The fight canvas is made invisible and click-through rather than destroyed,
                    // so it stays in the scene while the popup is shown.
                    GameObject.Find("combat(Clone)").GetComponent<CanvasGroup>().alpha = 0;
                    GameObject.Find("combat(Clone)").GetComponent<CanvasGroup>().blocksRaycasts = false;
                }

                // Uncatchable enemy: saves the same excursion state and shows the victory text
                // with a return button set to PANORAMA. It then destroys the fight objects,
                // "combat(Clone)" included.
                if (enemy.catchable == "faux")
                {
                    player.isExcurtion = true;
                    player.lastExcurtion = System.DateTime.Now;
                    player.CurrentPosition = LoadingManager.Instance.currentLevel + "_LEVEL";

                    for (int i = 0; i < CharactersManager.curCharactersItems.Count; i++)
                    {
                        if (CharactersManager.curCharactersItems[i].id == player.id)
                        {
                            CharactersManager.curCharactersItems[i] = player;
                        }
                    }

                    CharactersManager.SaveCharacters();

                    TextesManager.AfficheTexte(TextesManager.LoadTexte("exploration005").Replace("[character.id]", player.id).Replace("[enemy.id]", enemy.id));

                    GameObject retourObject = (GameObject)Instantiate(Resources.Load("retour", typeof(GameObject)));
                    retourObject.transform.parent = (GameObject.Find("TextMessage(Clone)")).transform;
                    retourObject.transform.localPosition = new Vector3(0, -105, 0);

                    retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.PANORAMA;

                    Destroy(GameObject.Find("Fermer"));

                    Destroy(GameObject.Find("barre_de_vie(Clone)"));
                    Destroy(GameObject.Find(enemy.id + "(Clone)"));
                    Destroy(GameObject.Find(player.id + "-level-" + player.evolution + "(Clone)"));
                    Destroy(GameObject.Find("combat(Clone)"));
                }
            }

            //player mort
            if (ObjectBarreDeSanteChar.GetComponent<Scrollbar>().size <= 0)
            {
                // Player beaten: hunger, mood and health drop to 0 and the excursion ends, then
                // the character is saved the same way as on a victory.
                player.hunger = 0;
                player.mood = 0;
                player.health = 0;
                player.isExcurtion = false;

                for (int i = 0; i < CharactersManager.curCharactersItems.Count; i++)
                {
                    if (CharactersManager.curCharactersItems[i].id == player.id)
                    {
                        CharactersManager.curCharactersItems[i] = player;
                    }
                }

                CharactersManager.SaveCharacters();

                TextesManager.AfficheTexte(TextesManager.LoadTexte("exploration006").Replace("[character.id]", player.id).Replace("[enemy.id]", enemy.id));



                // Return button placed below the defeat text, at the same offset as the one for an
                // uncatchable victory.
                GameObject retourObject = (GameObject)Instantiate(Resources.Load("retour", typeof(GameObject)));
                retourObject.transform.parent = (GameObject.Find("TextMessage(Clone)")).transform;
                retourObject.transform.localPosition = new Vector3(0, -105, 0);

                // The return level follows the character's id and its evolution from 1 to 4; e.g.
                // "narborok" at evolution 3 returns to FOREST3. Any other id or evolution leaves
                // the button's Level as the instantiated prefab set it.
                if (player.id.Equals("cyclopass"))
                {
                    switch (player.evolution)
                    {
                        case 1:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.BEDROOM1;
                            break;
                        case 2:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.BEDROOM2;
                            break;
                        case 3:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.BEDROOM3;
                            break;
                        case 4:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.BEDROOM4;
                            break;
                        default:
                            break;
                    }
                }
                else if (player.id.Equals("narborok"))
                {
                    switch (player.evolution)
                    {
                        case 1:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.FOREST1;
                            break;
                        case 2:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.FOREST2;
                            break;
                        case 3:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.FOREST3;
                            break;
                        case 4:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.FOREST4;
                            break;
                        default:
                            break;
                    }
                }
                else if (player.id.Equals("kryzelyf"))
                {
                    switch (player.evolution)
                    {
                        case 1:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.CHAMP1;
                            break;
                        case 2:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.CHAMP2;
                            break;
                        case 3:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.CHAMP3;
                            break;
                        case 4:
                            retourObject.GetComponent<BoutonRetour>().Level = LoadingManager.Level.CHAMP4;
                            break;
                        default:
                            break;
                    }
                }

                Destroy(GameObject.Find("Fermer"));

                Destroy(GameObject.Find("barre_de_vie(Clone)"));
                Destroy(GameObject.Find(enemy.id + "(Clone)"));
                Destroy(GameObject.Find(player.id + "-level-" + player.evolution + "(Clone)"));
                Destroy(GameObject.Find("combat(Clone)"));

                // The music switches to the defeat track after the fight objects have been
                // destroyed.
                GameObject.Find("son-combat").GetComponent<AudioSource>().volume = 0;
                GameObject.Find("combat perdu").GetComponent<AudioSource>().volume = 1;
            }
        }
    }


    // Use this for initialization
    public void Start()
    {
        // Finds the enemy by the "enemy" tag and strips "(Clone)" from its name to get the
        // character id, e.g. "aquapass(Clone)" gives "aquapass".
        string monstreFabu = GameObject.FindGameObjectWithTag("enemy").name;
        monstreFabu = monstreFabu.Replace("(Clone)", string.Empty);
        enemy = CharactersManager.RecupCharacter(monstreFabu);

        // The player is the character selected through CharactersAsButton. Its evolution also
        // picks the player's health bar below.
        player = CharactersAsButton.SelectetdCharacter;

        ObjectPuissance = GameObject.Find("puissance");
        ObjectBarreDeSante = GameObject.Find("Barre-de-sante");
        ObjectBarreDeSanteChar = GameObject.Find("Barre-de-sante-" + CharactersAsButton.SelectetdCharacter.evolution);

        // PlayerPrefs.GetInt returns 0 for a missing key, so the tutorial text shows in the first
        // two fights, after which the counter stays at 2.
        nbAff = PlayerPrefs.GetInt("FightButton");
        newAff = 0;
        if (nbAff < 2)
        {
            TextesManager.AfficheTexte(TextesManager.LoadTexte("exploration007"));
            newAff = nbAff + 1;
            PlayerPrefs.SetInt("FightButton", newAff);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Moves the gauge only while the button is held and both fighters still have health. Each
        // frame adds or removes 5, so climbing from 0 to 100 takes 20 frames before the gauge
        // turns back down.
        if (!stop && ObjectBarreDeSante.GetComponent<Scrollbar>().size > 0 && ObjectBarreDeSanteChar.GetComponent<Scrollbar>().size > 0)
        {
            // The direction check comes before the step, so on the frame puissance reads 100 it
            // already steps down to 95.
            if (puissance == 100f)
            {
                operateur = "moins";
            }

            if (puissance == 0f)
            {
                operateur = "plus";
            }

            if (operateur == "plus")
            {
                puissance = puissance + 5f;
                pitch = pitch + 0.02f;
            }

            if (operateur == "moins")
            {
                puissance = puissance - 5f;
                pitch = pitch - 0.02f;
            }

            // Gauge height is a fraction from 0 to 1, e.g. puissance 45 gives a y scale of 0.45.
            float value = puissance / 100;

            ObjectPuissance.transform.localScale = new Vector3(1, value, 1);

            masterMixer.SetFloat("pitch", pitch);
        }
    }

    /// <summary>
    /// Turns the power held at release into damage on the enemy bar. Below 75, damage is puissance
    /// / 150 times a factor that depends on the enemy: 0.375 for "poussifere", 0.3 for
    /// "chauvesotrouille" and 0.25 for any other. At 75 or more it deals 0 and shows "-0". E.g.
    /// puissance 60 against another enemy removes 60 / 150 * 0.25 = 0.1 of the bar.
    /// </summary>
    public void AttaquerEnnemie()
    {
        float attaque = 0;
        float message = 0;

        if (enemy.id == "poussifere")
        {
            if (puissance < 75)
            {
                attaque = (((puissance * 1) / 150) * 0.375f);
                message = (puissance * 1);
            }
        }
        else if (enemy.id == "chauvesotrouille")
        {
            if (puissance < 75)
            {
                attaque = (((puissance * 1) / 150) * 0.3f);
                message = (puissance * 1);
            }
        }
        else
        {
            if (puissance < 75)
            {
                attaque = (((puissance * 1) / 150) * 0.25f);
                message = (puissance * 1);
            }
        }

        // Passing true includes inactive children, and the first Animator found plays the player's
        // attack.
        GameObject.Find("attaqueplayer").GetComponentsInChildren<Animator>(true)[0].SetBool("attaque", true);

        ObjectBarreDeSante.GetComponent<Scrollbar>().size -= attaque;

        // The number shown is the power rounded by the "0" format, e.g. "-60", not the fraction of
        // the bar removed.
        GameObject.Find("text-point-e").GetComponent<TextMesh>().text = "-" + message.ToString("0");
        GameObject.Find("text-point-e").GetComponent<Animator>().SetBool("hit", true);
    }

    /// <summary>
    /// Enemy counterattack, run as a coroutine. It waits 2 seconds, removes a random share of the
    /// player's bar, shows the hit for 1 second, then unlocks the button. The divisor grows with
    /// evolution: a roll of 50 removes 50 / 100 * 0.25 = 0.125 at evolution 1, and 50 / 175 * 0.25
    /// ≈ 0.071 at evolution 4.
    /// </summary>
    IEnumerator AttaquerPlayer()
    {
        yield return new WaitForSeconds(2f);

        GameObject.Find("attaqueenemy").GetComponentsInChildren<Animator>(true)[0].SetBool("attaque", true);

        // Integer Random.Range excludes its maximum, so rolls run from 1 to 99. The float divisor
        // below keeps the division fractional.
        int puissanceEnemy = UnityEngine.Random.Range(1, 100);

        float attaque = (((puissanceEnemy) / (75f + (25f * CharactersAsButton.SelectetdCharacter.evolution))) * 0.25f);

        float message = puissanceEnemy;

        ObjectBarreDeSanteChar.GetComponent<Scrollbar>().size -= attaque;

        GameObject.Find("text-point").GetComponent<TextMesh>().text = "-" + message;
        GameObject.Find("text-point").GetComponent<Animator>().SetBool("hit", true);

        // Clears the enemy hit flag set by AttaquerEnnemie, so it is false again before the next
        // player hit.
        GameObject.Find("text-point-e").GetComponent<Animator>().SetBool("hit", false);

        yield return new WaitForSeconds(1f);

        GameObject.Find("text-point").GetComponent<Animator>().SetBool("hit", false);

        // The button accepts presses again and turns back to white.
        actif = true;

        GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

        // A counterattack that empties the player's bar ends the fight at once, as a release
        // would: the loss is resolved by OnPointerUp.
        if (ObjectBarreDeSanteChar.GetComponent<Scrollbar>().size <= 0)
        {
            // Without dejaActif set, OnPointerUp would skip everything. Because puissance is
            // already 0, the re-entry's AttaquerEnnemie deals 0 damage.
            dejaActif = true;
            OnPointerUp(null);
        }
    }
}
