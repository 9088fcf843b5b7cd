/*
 * Drives one creature scene. Start picks the character, save slot and flags from the active
 * scene's build index, applies hunger and mood decay since the last heat time, then shows the form
 * that matches the character's evolution and binds its bars. The character, slot index, player
 * object and bar objects live in static fields, so the static methods called from other scripts
 * work on whatever Start last loaded and store changes through saveCharacter. Update runs two
 * countdowns, one for an excursion still under way and one for the cocoon, and loads a level when
 * either ends or the recall flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

// Script for the slot button. This script handle various things that are not always related to
// Unity and is used for game's success
public class scene : MonoBehaviour {

    // Is the scene not already loaded, maybe I dont need it
    private bool instantiate = false;

    // Stock the currentLevel from the lvel manager
    private static LoadingManager.Level currLevel;

    // is the companimal instantiated or not
    private GameObject compagon = null;

    /// <summary>
    /// Set in Start when item 2700 has quantity 1; passed to SetRadio, which hides the radio slot
    /// otherwise.
    /// </summary>
    private bool radio = false;

    /// <summary>
    /// Slot index in CharactersManager.curCharactersItems that saveCharacter overwrites; Start sets
    /// it per scene family (5, 6 or 7), and the default case leaves it unchanged.
    /// </summary>
    private static int j;

    /// <summary>
    /// Shared by every static method here; Start replaces it with the record for the scene's
    /// character, or with a fresh item when the scene belongs to none of the three families.
    /// </summary>
    public static CharactersItem CurrentCharacter = new CharactersItem();

    /// <summary>
    /// Object of the form on screen; SetSick, IsExcurtion and evolution read its components, so it
    /// must be assigned before they run.
    /// </summary>
    private static GameObject player;

    /// <summary>
    /// True when the family's end item (5000, 5800 or 6600) has quantity 1; read only at evolution
    /// 4, where it shows the finished form instead of the bars.
    /// </summary>
    private bool fin = false;

    /// <summary>
    /// Public and static so another script can set it; Update reads it only while an excursion
    /// countdown runs and clears it before reloading.
    /// </summary>
    public static bool rappel = false;

    /// <summary>
    /// Found per evolution in Start; setBars writes their Scrollbar sizes, so they must be found
    /// before it is called.
    /// </summary>
    private static GameObject humeurBar;
    private static GameObject faimBar;
    private static GameObject santeBar;
    private static GameObject evolBar;

    /// <summary>
    /// Captured when the component is created and used by every time check in Start; Update
    /// refreshes it each frame while a countdown runs.
    /// </summary>
    System.DateTime now = System.DateTime.Now;

    /// <summary>
    /// End of the cocoon period, the stored start time plus 12 hours; isCocon stays true while now
    /// is before it.
    /// </summary>
    private System.DateTime cocon;
    private bool isCocon = false;

    private static GameObject mouches;
    private static GameObject mousse2;

    /// <summary>
    /// Text key prefix for the scene family: "bedroom" gives the intro key "bedroom000". It stays
    /// null in the default case.
    /// </summary>
    private string textMsg;

    /// <summary>
    /// Switched on by IsExcurtion while an excursion is still running, so Update shows the time
    /// left.
    /// </summary>
    private bool decompte = false;

    /// <summary>
    /// Excursion end time: the saved excursion start plus 8 hours.
    /// </summary>
    private System.DateTime derniereExcurtion;

    // Game Start
    void Start() {

        // Get the current scene
        currLevel = (LoadingManager.Level)UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        // Registers the scene's two message panels with TextesManager by object name; the Update
        // countdowns write into the Text children of these panels.
        UIMessagePanel[] objs = FindObjectsOfType(typeof(UIMessagePanel)) as UIMessagePanel[];
        foreach (UIMessagePanel obj in objs) {
            if (obj.name == "Panel_Message") {
                TextesManager.Instance.msgPanel = obj;
            }
            if (obj.name == "Panel_Message_Button") {
                TextesManager.Instance.msgPanelButton = obj;
            }
        }

        // Each family selects its character record and its slot j, then checks the inventory: the
        // companion spawns only when all three listed items have quantity exactly 1, fin marks the
        // end item, and radio marks item 2700.
        switch (currLevel) {
            case (LoadingManager.Level.BEDROOM0):
            case (LoadingManager.Level.BEDROOM1):
            case (LoadingManager.Level.BEDROOM2):
            case (LoadingManager.Level.BEDROOM3):
            case (LoadingManager.Level.BEDROOM4):
                this.textMsg = "bedroom";
                CurrentCharacter = CharactersManager.RecupCharacter("cyclopass");
                // Player instantiation
                j = 5;
                // Quantity must equal 1; a quantity of 2 does not count.
                if (InventoryManager.Instance.GetItemQuantity(6800) == 1 &&
                    InventoryManager.Instance.GetItemQuantity(6900) == 1 &&
                    InventoryManager.Instance.GetItemQuantity(7000) == 1) {
                    compagon = Instantiate(Resources.Load("companimalCyclopass", typeof(GameObject))) as GameObject;
                }
                if (InventoryManager.Instance.GetItemQuantity(5000) == 1) {
                    fin = true;
                }
                if (InventoryManager.Instance.GetItemQuantity(2700) == 1) {
                    this.radio = true;
                }
                break;
            case (LoadingManager.Level.FOREST0):
            case (LoadingManager.Level.FOREST1):
            case (LoadingManager.Level.FOREST2):
            case (LoadingManager.Level.FOREST3):
            case (LoadingManager.Level.FOREST4):
                this.textMsg = "forest";
                CurrentCharacter = CharactersManager.RecupCharacter("narborok");
                // Player instantiation
                j = 7;
                if (InventoryManager.Instance.GetItemQuantity(7100) == 1 &&
                   InventoryManager.Instance.GetItemQuantity(7200) == 1 &&
                   InventoryManager.Instance.GetItemQuantity(7300) == 1) {
                    compagon = Instantiate(Resources.Load("companimalNarborok", typeof(GameObject))) as GameObject;
                }
                if (InventoryManager.Instance.GetItemQuantity(5800) == 1) {
                    fin = true;
                }
                if (InventoryManager.Instance.GetItemQuantity(2700) == 1) {
                    this.radio = true;
                }
                break;
            case (LoadingManager.Level.CHAMP0):
            case (LoadingManager.Level.CHAMP1):
            case (LoadingManager.Level.CHAMP2):
            case (LoadingManager.Level.CHAMP3):
            case (LoadingManager.Level.CHAMP4):
            case (LoadingManager.Level.CHAMPCOCON):
                this.textMsg = "champ";
                CurrentCharacter = CharactersManager.RecupCharacter("kryzelyf");
                // Player instantiation
                j = 6;
                if (InventoryManager.Instance.GetItemQuantity(7400) == 1 &&
                    InventoryManager.Instance.GetItemQuantity(7500) == 1 &&
                    InventoryManager.Instance.GetItemQuantity(7600) == 1) {
                    compagon = Instantiate(Resources.Load("companimalKryzelyf", typeof(GameObject))) as GameObject;
                }
                if (InventoryManager.Instance.GetItemQuantity(6600) == 1) {
                    fin = true;
                }
                if (InventoryManager.Instance.GetItemQuantity(2700) == 1) {
                    this.radio = true;
                }
                break;
            // An unknown scene gets a blank record, so the decay below and the evolution switch
            // run on default values.
            default:
                CurrentCharacter = new CharactersItem();
                break;
        }
        // changement de la faim et de l'humeur à l'allumage du jeu
        System.DateTime heatTime = GetHeatTime();
        // Whole hours count, days included, so a gap of 1 day 3 hours gives 27. A tetrok never fed
        // is not away.
        System.TimeSpan diff2 = now - heatTime;
        int hours2 = heatTime == System.DateTime.MinValue ? 0 : (int)diff2.TotalHours;
        // With three hours away, hunger drops by 0.3 and mood by 0.15; results at or below zero
        // are held at 0.01, and health becomes their average.
        float newHunger = CurrentCharacter.hunger - hours2 * 0.1f;
        float newMood = CurrentCharacter.mood - hours2 * 0.05f;
        if (newHunger <= 0) {
            newHunger = 0.01f;
        }
        if (newMood <= 0) {
            newMood = 0.01f;
        }
        CurrentCharacter.hunger = newHunger;
        CurrentCharacter.mood = newMood;
        CurrentCharacter.health = (newHunger + newMood) / 2;

        // Restarts the decay clock in the record; Start does not save it here, so the next
        // saveCharacter call writes it.
        CurrentCharacter.lastHeatTime = now;
        // Récupération du dernier level: de celui entrain d'être lancé
        // Initialisation du personnage et des score
        switch (CurrentCharacter.evolution) {
            case 0:
                // Resource name is the character id plus "-level-0", so cyclopass loads
                // "cyclopass-level-0".
                player = Instantiate(Resources.Load(CurrentCharacter.id + "-level-0", typeof(GameObject))) as GameObject;
                string texte = TextesManager.LoadTexte(textMsg + "000");
                TextesManager.Instance.AfficheTexte2(texte);
                break;
            case 1:
                player = GameObject.Find(CurrentCharacter.id + "-level-1");
                // Hides the flies unless a day has passed since the last washing.
                IsDirty(false);
                GameObject.Find("Level-1").GetComponent<CanvasGroup>().alpha = 1f;
                humeurBar = GameObject.Find("Barre-d-humeur-1");
                faimBar = GameObject.Find("Barre-de-faim-1");
                santeBar = GameObject.Find("Barre-de-sante-1");
                evolBar = GameObject.Find("Barre-d-evolution-1");
                GamerManager.SetScore((float)0, CurrentCharacter.evolution);
                setBars(1);
                SetSick();
                SetRadio(this.radio);
                IsExcurtion();
                break;
            case 2:
                player = GameObject.Find(CurrentCharacter.id + "-level-2");
                GameObject.Find("Level-2").GetComponent<CanvasGroup>().alpha = 1f;
                humeurBar = GameObject.Find("Barre-d-humeur-2");
                faimBar = GameObject.Find("Barre-de-faim-2");
                santeBar = GameObject.Find("Barre-de-sante-2");
                evolBar = GameObject.Find("Barre-d-evolution-2");
                GamerManager.SetScore((float)0, CurrentCharacter.evolution);
                setBars(2);
                IsDirty(false);
                SetSick();
                SetRadio(this.radio);
                IsExcurtion();
                break;
            case 3:
                // Only kryzelyf enters the cocoon, and only once its level passes 450. The first
                // visit stores the start time and later visits read it back, so the end stays
                // fixed across launches: a start stored at 08:00 keeps isCocon true on a load at
                // 15:00, until 20:00.
                if (CurrentCharacter.level > 450f && CurrentCharacter.id == "kryzelyf") {
                    if (PlayerPrefs.HasKey("KryzelyfCocon")) {
                        // The cocoon lasts twelve hours from the stored start time.
                        this.cocon = System.Convert.ToDateTime(PlayerPrefs.GetString("KryzelyfCocon")).AddHours(12);
                    }
                    else {
                        this.cocon = System.DateTime.Now.AddHours(12);
                        PlayerPrefs.SetString("KryzelyfCocon", System.DateTime.Now.ToString());
                    }
                    if (System.DateTime.Compare(now, this.cocon) < 0) {
                        this.isCocon = true;
                    }
                }
                // In the cocoon no bars are bound; Update counts down to the end and then loads
                // CHAMP3.
                if (isCocon) {
                    player = GameObject.Find(CurrentCharacter.id + "-cocon");
                    TextesManager.Instance.AfficheTexte2(TextesManager.LoadTexte(string.Empty));
                }
                else {
                    player = GameObject.Find(CurrentCharacter.id + "-level-3");
                    GameObject.Find("Level-3").GetComponent<CanvasGroup>().alpha = 1f;
                    humeurBar = GameObject.Find("Barre-d-humeur-3");
                    faimBar = GameObject.Find("Barre-de-faim-3");
                    santeBar = GameObject.Find("Barre-de-sante-3");
                    evolBar = GameObject.Find("Barre-d-evolution-3");
                    GamerManager.SetScore((float)0, CurrentCharacter.evolution);
                    setBars(3);
                    IsDirty(false);
                    SetSick();
                    SetRadio(this.radio);
                    IsExcurtion();
                }
                break;
            case 4:
                player = GameObject.Find(CurrentCharacter.id + "-level-4");
                // With the end item held, the score, action and inventory-close objects are
                // deactivated and the prefab named itemName plus "Finit" is spawned; IsDirty(true)
                // hides the flies whatever the washing time.
                if (fin) {
                    GameObject scores = GameObject.Find("Scores");
                    GameObject actions = GameObject.Find("Actions");
                    GameObject invClose = GameObject.Find("Button Inventaire close");
                    invClose.SetActive(false);
                    scores.SetActive(false);
                    actions.SetActive(false);
                    var finCharacter = Instantiate(Resources.Load(CurrentCharacter.itemName + "Finit", typeof(GameObject))) as GameObject;
                    IsDirty(true);
                }
                else {
                    GameObject.Find("Level-4").GetComponent<CanvasGroup>().alpha = 1f;
                    humeurBar = GameObject.Find("Barre-d-humeur-4");
                    faimBar = GameObject.Find("Barre-de-faim-4");
                    santeBar = GameObject.Find("Barre-de-sante-4");
                    evolBar = GameObject.Find("Barre-d-evolution-4");
                    GamerManager.SetScore((float)0, CurrentCharacter.evolution);
                    setBars(4);
                    SetSick();
                    SetRadio(this.radio);
                    IsExcurtion();
                    break;
                }
                break;
            default:
                break;
        }
    }

    void Update() {
        // Excursion countdown: diff is the end time minus now, so it shrinks each frame.
        if (this.decompte) {
            now = System.DateTime.Now;
            System.TimeSpan diff = this.derniereExcurtion - now;
            Text msgPanButtonText = TextesManager.Instance.msgPanelButton.GetComponentInChildren<Text>();
            if (msgPanButtonText) {
                // The "[character.id]" placeholder is replaced by the character id, then the
                // hours, minutes and seconds left are appended.
                msgPanButtonText.text = TextesManager.LoadTexte("bedroom001").Replace("[character.id]", CurrentCharacter.id) +
                    diff.Hours + " h " + diff.Minutes + " min " + diff.Seconds + " s";
            }

            // Rappele de randonneur
            if (rappel) {
                CurrentCharacter.isExcurtion = false;
                // Date zero pour éviter que j'reinstancie la nouvelle scène
                CurrentCharacter.lastExcurtion = System.DateTime.MinValue;
                // Position dans la derniere scène
                CurrentCharacter.CurrentPosition = GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().currentLevel + "_LEVEL";
                // The record is saved before LoadLevel, so the cleared excursion state is stored
                // when the scene restarts.
                saveCharacter(CurrentCharacter, j);
                rappel = false;// Pour eviter une boucle infini de reload
                LoadingManager.Instance.LoadLevel(currLevel, true);
            }
        }
        // Cocoon countdown: the "[time]" placeholder of "champ001" is replaced by a line break and
        // the time left, and once now reaches the end, CHAMP3 is loaded.
        if (this.isCocon) {
            now = System.DateTime.Now;
            System.TimeSpan diff = this.cocon - now;
            Text msgPanelText = TextesManager.Instance.msgPanel.GetComponentInChildren<Text>();
            if (msgPanelText) {
                msgPanelText.text = TextesManager.LoadTexte("champ001").Replace("[time]", "\r\n" + diff.Hours + " h " +
                    diff.Minutes + " min " + diff.Seconds + " s");
            }
            if (System.DateTime.Compare(now, this.cocon) >= 0) {
                LoadingManager.Instance.LoadLevel(LoadingManager.Level.CHAMP3);
            }
        }
    }

    // Save characters when player changes the mucky wipy
    public static void changementLavage() {
        // Restarts the one-day window that IsDirty checks, then saves.
        CurrentCharacter.lastWashing = System.DateTime.Now;
        saveCharacter(CurrentCharacter, j);
    }

    // Get of the hunger score of the character in scène (not the one in the task bar)
    public static float GetHumeur() {
        // Reads hunger from the shared record, with no clamping or saving.
        return CurrentCharacter.hunger;
    }

    // Heat time
    public static System.DateTime GetHeatTime() {
        // Start treats a MinValue result as no time elapsed.
        return CurrentCharacter.lastHeatTime;
    }

    public static void SetHeatTime() {
        // Stamps the heat time and saves, so the next Start measures decay from this moment.
        CurrentCharacter.lastHeatTime = System.DateTime.Now;
        saveCharacter(CurrentCharacter, j);
    }

    // Cyclopass sick
    public static void IsSick() {
        // Marks the character sick, saves, and shows the sickness text at once; SetSick shows the
        // sick animation on later Starts.
        CurrentCharacter.sick = true;
        saveCharacter(CurrentCharacter, j);
        TextesManager.Instance.AfficheTexte2(TextesManager.LoadTexte("bedroom010"));
    }
    // If character is not on an excrutoin and is sick
    public static void SetSick() {
        // Nothing happens while an excursion is under way, even if sick is set; otherwise the
        // animator gets "sick" true and "mange" 6.
        if (!CurrentCharacter.isExcurtion && CurrentCharacter.sick) {
            player.GetComponent<Animator>().SetBool("sick", true);
            player.GetComponent<Animator>().SetInteger("mange", 6);
            TextesManager.Instance.AfficheTexte2(TextesManager.LoadTexte("bedroom010"));
        }
    }

    public static void SetRadio(bool radioIsHere) {
        if (!radioIsHere) {
            // Deactivates the scene's "Radio Slot" object when item 2700 is not held; nothing is
            // reactivated when it is.
            GameObject.Find("Radio Slot").SetActive(false);
        }
    }

    // The character is came back from Randonneur expédition
    public void IsExcurtion() {
        // An excursion lasts 8 hours from lastExcurtion, so leaving at 09:00 keeps the character
        // away until 17:00.
        if (CurrentCharacter.isExcurtion) {
            this.derniereExcurtion = CurrentCharacter.lastExcurtion.AddHours(8);
            // Still away: the Reload button is switched to recall mode for this level, the
            // countdown starts, and the character, flies, moss and action UI are hidden.
            if (System.DateTime.Compare(now, this.derniereExcurtion) < 0) {
                TextesManager.Instance.AfficheTexte3(string.Empty);
                GameObject reload = GameObject.Find("Reload");
                reload.GetComponent<BoutonRetour>().Level = currLevel;
                reload.GetComponent<BoutonRetour>().rappeler = true;
                reload.GetComponentInChildren<Text>().text = "Rappeler";
                this.decompte = true;
                mouches = GameObject.FindGameObjectWithTag("MOUCHES");
                mousse2 = GameObject.FindGameObjectWithTag("MOUSSE2");
                GameObject scores = GameObject.Find("Scores");
                GameObject actions = GameObject.Find("Actions");
                GameObject invClose = GameObject.Find("Button Inventaire close");
                player.GetComponent<Animator>().enabled = false;
                player.GetComponent<SpriteRenderer>().enabled = false;
                mouches.GetComponent<Animator>().enabled = false;
                mouches.GetComponent<AudioSource>().enabled = false;
                mouches.GetComponent<SpriteRenderer>().enabled = false;
                mousse2.GetComponent<Animator>().enabled = false;
                mousse2.GetComponent<AudioSource>().enabled = false;
                mousse2.GetComponent<SpriteRenderer>().enabled = false;
                invClose.SetActive(false);
                scores.SetActive(false);
                actions.SetActive(false);
            }
            else {
                System.TimeSpan diff = this.derniereExcurtion - now;
                // Back home: the return text is shown, a bag prefab is spawned, the flag is
                // cleared and the position set to this level. changementHFM(0,0,0,5) then adds
                // level points and saves, for example 5*100/100 = 5 points at evolution 1.
                TextesManager.Instance.AfficheTexte2(TextesManager.LoadTexte("bedroom002")
                                                                    .Replace("[character.id]", CurrentCharacter.id));
                var sac = Instantiate(Resources.Load("sac", typeof(GameObject))) as GameObject;
                CurrentCharacter.isExcurtion = false;
                CurrentCharacter.CurrentPosition = currLevel + "_LEVEL";
                changementHFM(0, 0, 0, 5);
            }
        }
    }

    // Character is cured
    public static void IsCurred() {
        // Clears sick and saves, so SetSick no longer triggers on later Starts.
        CurrentCharacter.sick = false;
        saveCharacter(CurrentCharacter, j);
    }

    // Once a day the slot is cleaned up everytime you start the game
    public static void IsDirty(bool forced) {
        // Flies stay hidden for one day after the last washing: washed at 10:00, they are hidden
        // until 10:00 the next day. A forced call hides them in any case, and this method never
        // shows them again.
        System.DateTime washingTime = CurrentCharacter.lastWashing.AddDays(1);
        System.DateTime now = System.DateTime.Now;
        mouches = GameObject.FindGameObjectWithTag("MOUCHES");
        if (System.DateTime.Compare(now, washingTime) < 0 || forced) {
            mouches.GetComponent<Animator>().enabled = false;
            mouches.GetComponent<AudioSource>().enabled = false;
            mouches.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    // Change Humeur barre
    public static void changementHFM(float Health, float Hunger, float Mood, float level) {

        // The divisor grows with evolution (100, 125, 150, 175), so the same action moves the
        // stats less at later forms; any other evolution leaves it at 1.
        float evo = 1;
        if (CurrentCharacter.evolution == 1) {
            evo = 100;
        }
        if (CurrentCharacter.evolution == 2) {
            evo = 125;
        }
        if (CurrentCharacter.evolution == 3) {
            evo = 150;
        }
        if (CurrentCharacter.evolution == 4) {
            evo = 175;
        }

        // At evolution 2, Hunger 50 adds 50/125/2 = 0.2 to hunger, and level 5 adds 5*100/125 = 4
        // points.
        float newHunger = Hunger / evo / 2;
        float newMood = Mood / evo / 2;
        CurrentCharacter.hunger += newHunger;
        CurrentCharacter.mood += newMood;
        CurrentCharacter.level += level * 100 / evo;

        // Clamps the stats into 0.01..1; the health clamps are overwritten by the average computed
        // below.
        if (CurrentCharacter.health > 1) {
            CurrentCharacter.health = 1;
        }
        if (CurrentCharacter.hunger > 1) {
            CurrentCharacter.hunger = 1;
        }
        if (CurrentCharacter.mood > 1) {
            CurrentCharacter.mood = 1;
        }
        if (CurrentCharacter.health <= 0) {
            CurrentCharacter.health = 0.01f;
        }
        if (CurrentCharacter.hunger <= 0) {
            CurrentCharacter.hunger = 0.01f;
        }
        if (CurrentCharacter.mood <= 0) {
            CurrentCharacter.mood = 0.01f;
        }
        // When Hunger and Mood are both -1, all three stats are zeroed after clamping, so they end
        // at 0 rather than 0.01.
        if (Hunger == -1 && Mood == -1) {
            CurrentCharacter.hunger = 0;
            CurrentCharacter.health = 0;
            CurrentCharacter.mood = 0;
        }
        // Receives the raw level argument, not the scaled amount added above.
        GamerManager.SetScore(level, CurrentCharacter.evolution);
        // Health is recomputed as the average of hunger and mood, then the bars are refreshed and
        // the record saved.
        float newSante = (CurrentCharacter.hunger + CurrentCharacter.mood) / 2;
        CurrentCharacter.health = newSante;
        setBars(CurrentCharacter.evolution);
        saveCharacter(CurrentCharacter, j);
    }

    // Barre de progression des bars d'humeur, faim, sante
    private static void setBars(int evol) {
        // The Scrollbar sizes take the 0..1 stats directly.
        humeurBar.GetComponent<Scrollbar>().size = CurrentCharacter.mood;
        faimBar.GetComponent<Scrollbar>().size = CurrentCharacter.hunger;
        santeBar.GetComponent<Scrollbar>().size = CurrentCharacter.health;
        float barEvol = 0;
        // Each form's bar spans its own level band: 0–200, 200–450, 450–750 and 750–1100. Level
        // 325 at evolution 2 gives (325-200)/250 = 0.5.
        switch (evol) {
            case 1:
                barEvol = (float)CurrentCharacter.level / 200;
                break;
            case 2:
                barEvol = (float)(CurrentCharacter.level - 200) / 250;
                break;
            case 3:
                barEvol = (float)(CurrentCharacter.level - 450) / 300;
                break;
            case 4:
                barEvol = (float)(CurrentCharacter.level - 750) / 350;
                break;
            default:
                break;
        }
        evolBar.GetComponent<Scrollbar>().size = barEvol;
        // Runs after every bar refresh, so crossing a threshold promotes at once.
        evolution();
    }

    private static void saveCharacter(CharactersItem characterToSave, int num) {
        // Replaces the slot's entry and then writes all characters; num must be a valid index for
        // that collection.
        CharactersManager.curCharactersItems[num] = characterToSave;
        CharactersManager.SaveCharacters();
    }

    public static void evolution() {
        // The checks run in order within one call, so a level above 450 at evolution 1 promotes to
        // 2 and then to 3 at once. Each promotion saves, destroys the shown form, points the
        // Reload button at the next scene for the character id and labels it "Ok".
        if (CurrentCharacter.evolution == 1 && (CurrentCharacter.level > 200)) {
            CurrentCharacter.evolution = 2;
            saveCharacter(CurrentCharacter, j);
            Destroy(player);
            GameObject reload = GameObject.Find("Reload");
            switch (CurrentCharacter.id) {
                case "cyclopass":
                    reload.GetComponent<BoutonRetour>().Level = LoadingManager.Level.BEDROOM2;
                    break;
                case "kryzelyf":
                    reload.GetComponent<BoutonRetour>().Level = LoadingManager.Level.CHAMP2;
                    break;
                case "narborok":
                    reload.GetComponent<BoutonRetour>().Level = LoadingManager.Level.FOREST2;
                    break;
                default:
                    break;
            }
            reload.GetComponentInChildren<Text>().text = "Ok";
            TextesManager.Instance.AfficheTexte3(TextesManager.LoadTexte("bedroom009"));
        }
        if (CurrentCharacter.evolution == 2 && (CurrentCharacter.level > 450)) {
            CurrentCharacter.evolution = 3;
            saveCharacter(CurrentCharacter, j);
            Destroy(player);
            GameObject reload = GameObject.Find("Reload");
            switch (CurrentCharacter.id) {
                case "cyclopass":
                    reload.GetComponent<BoutonRetour>().Level = LoadingManager.Level.BEDROOM3;
                    break;
                case "kryzelyf":
                    // For kryzelyf, evolution 3 goes through the cocoon scene first.
                    reload.GetComponent<BoutonRetour>().Level = LoadingManager.Level.CHAMPCOCON;
                    break;
                case "narborok":
                    reload.GetComponent<BoutonRetour>().Level = LoadingManager.Level.FOREST3;
                    break;
                default:
                    break;
            }
            reload.GetComponentInChildren<Text>().text = "Ok";
            TextesManager.Instance.AfficheTexte3(TextesManager.LoadTexte("bedroom009"));
        }
        if (CurrentCharacter.evolution == 3 && (CurrentCharacter.level > 750)) {
            CurrentCharacter.evolution = 4;
            saveCharacter(CurrentCharacter, j);
            Destroy(player);
            GameObject reload = GameObject.Find("Reload");
            switch (CurrentCharacter.id) {
                case "cyclopass":
                    reload.GetComponent<BoutonRetour>().Level = LoadingManager.Level.BEDROOM4;
                    break;
                case "kryzelyf":
                    reload.GetComponent<BoutonRetour>().Level = LoadingManager.Level.CHAMP4;
                    break;
                case "narborok":
                    reload.GetComponent<BoutonRetour>().Level = LoadingManager.Level.FOREST4;
                    break;
                default:
                    break;
            }
            reload.GetComponentInChildren<Text>().text = "Ok";
            TextesManager.Instance.AfficheTexte3(TextesManager.LoadTexte("bedroom009"));
        }
        if (CurrentCharacter.evolution == 4 && (CurrentCharacter.level > 1100)) {

        }
    }
}
