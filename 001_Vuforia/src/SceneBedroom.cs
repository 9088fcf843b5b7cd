/*
 * Runs the bedroom scene for the character whose itemName is "Cyclopass". Start picks it from
 * CharactersManager.curCharactersItems, applies the hunger and mood lost while away, spawns its
 * prefab for its stage and state, and sets up the flies, chest and score panel. Update then runs
 * each frame: it promotes the stage, counts down or ends an excursion, handles a recall flagged on
 * scene.rappel, takes 0.1 hunger per hour and refreshes the bars. The static members share
 * CurrentCharacter and its list index j, so the static helpers work on whatever Start last picked,
 * and each change goes back through saveCharacter. At stage 4 with item 5100 held, the ending is
 * shown instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class SceneBedroom : MonoBehaviour
{
    /// <summary>
    /// Shared with the static helpers. Start sets it from CharactersManager, and saveCharacter
    /// writes changes back into this list.
    /// </summary>
    private static List<CharactersItem> s_characters;
    /// <summary>
    /// The tracked character, also copied to scene.CurrentCharacter. It is public and static, so it
    /// outlives the instance until Start sets it again.
    /// </summary>
    public static CharactersItem CurrentCharacter;
    public static bool rappel;
    /// <summary>
    /// Set once a character prefab is in the scene. The hourly tick and bar refresh in Update run
    /// only while it is true, and the ending code uses it to spawn the ending prefab only once.
    /// </summary>
    private bool instantiate;
    Transform uiCharacterPrefab;

    /// <summary>
    /// Index of CurrentCharacter in s_characters, used by saveCharacter to write it back.
    /// </summary>
    private static int j;

    private GameObject character;
    /// <summary>
    /// End of the current excursion: lastExcurtion plus 12 hours, set in Start and compared with
    /// now in Update.
    /// </summary>
    DateTime derniereExcurtion;
    DateTime now;

    /// <summary>
    /// Frame counter for opening the chest at stage 1. It starts at 1 and grows each frame while
    /// non-zero; setting it to 0 stops it.
    /// </summary>
    int k = 1;

    // Use this for initialization
    void Start()
    {
        instantiate = false;
        // Clears any recall request left over, so Update does not recall the character on its
        // first frame.
        scene.rappel = false;

        s_characters = CharactersManager.curCharactersItems;
        // If several entries match, the last one wins for both CurrentCharacter and j.
        for (int i = 0; i < s_characters.Count; i++)
        {
            if (s_characters[i].itemName == "Cyclopass")
            {
                j = i;
                CurrentCharacter = s_characters[i];
                scene.CurrentCharacter = CurrentCharacter;
            }
        }

        // Stage 0 shows the empty bedroom, hides the action and score UI and spawns the stage-0
        // prefab. The rest of Start still runs afterwards.
        if (CurrentCharacter.evolution == 0)
        {
            GameObject.Find("bedroom").SetActive(false);
            GameObject.Find("bedroom_vide").SetActive(true);
            GameObject.Find("Button Inventaire close").SetActive(false);
            GameObject.Find("Scores").SetActive(false);
            GameObject.Find("Actions").SetActive(false);
            var prefabs = Instantiate(Resources.Load(CurrentCharacter.id + "-level-" + CurrentCharacter.evolution, typeof(GameObject))) as GameObject;

        }
        else
        {
            // At any later stage the empty bedroom is removed, along with a leftover message box.
            Destroy(GameObject.Find("bedroom_vide").gameObject);
            if(GameObject.Find("TextMessage(Clone)"))
            {
                Destroy(GameObject.Find("TextMessage(Clone)").gameObject);
            }
        }

        
        

        // Ending: stage 4 with exactly one of item 5100. The prefab and the ending video are
        // spawned, the UI and flies are hidden, and no decay or excursion logic runs.
        if (CurrentCharacter.evolution == 4 && InventoryManager.Instance.GetItemQuantity(5100) == 1){
            if (!instantiate)
            {
                var charactereFin = Instantiate(Resources.Load(CurrentCharacter.id + "-level-" + CurrentCharacter.evolution, typeof(GameObject))) as GameObject;
                instantiate = true;
                GameObject.Find("Button Inventaire close").SetActive(false);
                GameObject.Find("Scores").SetActive(false);
                GameObject.Find("Actions").SetActive(false);
                if (GameObject.FindGameObjectWithTag("MOUCHES"))
                {
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<Animator>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<AudioSource>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<SpriteRenderer>().enabled = false;
                }
                
                var video = Instantiate(Resources.Load("cyclopassFinit", typeof(GameObject))) as GameObject;
            }
        }
        else
        {
            // Excursions last 12 hours: with lastExcurtion at 08:00, the character is away until
            // 20:00.
            derniereExcurtion = CurrentCharacter.lastExcurtion.AddHours(12);
            now = System.DateTime.Now;

            
            // Still away: the message gets a recall button placed 110 units below its centre.
            if ((DateTime.Compare(now, derniereExcurtion) < 0) && CurrentCharacter.isExcurtion == true)
            {
                Debug.Log(CurrentCharacter.id);
                TextesManager.AfficheTexte(TextesManager.LoadTexte("bedroom002").Replace("[character.id]", CurrentCharacter.id));
                GameObject Rappel = Instantiate(Resources.Load("Rappeler", typeof(GameObject))) as GameObject;
                Rappel.transform.SetParent(GameObject.Find("TextMessage(Clone)").transform);
                Rappel.transform.localPosition = new Vector3(0, -110, 0);
            }

            DateTime lastHeatTime = GetHeatTime();
            TimeSpan Heat = now - lastHeatTime;
            // Whole hours away, days included: 26 h elapsed counts as 26 h. A tetrok never fed is
            // not away.
            int hours = lastHeatTime == DateTime.MinValue ? 0 : (int)Heat.TotalHours;

            // Decay is 0.1 hunger and 0.05 mood per hour away, floored at 0.01. Example: hunger
            // 0.8 and mood 0.6 after 5 hours give hunger 0.3, mood 0.35 and health 0.325.
            float diminHunger = CurrentCharacter.hunger - hours * 0.1f;
            float diminMood = CurrentCharacter.mood - hours * 0.05f;
            if (diminHunger <= 0)
                diminHunger = 0.01f;
            if (diminMood <= 0)
                diminMood = 0.01f;
            CurrentCharacter.hunger = diminHunger;
            CurrentCharacter.mood = diminMood;
            CurrentCharacter.health = (diminHunger + diminMood) / 2;
            // Each hour away counts once: the hourly tick in Update goes on from there
            CurrentCharacter.lastHeatTime = lastHeatTime.AddHours(hours);
            // Stores the decayed values together with the advanced lastHeatTime. Example: fed at
            // 10:00 and now 15:40 gives hours 5 and lastHeatTime 15:00, so the tick in Update
            // fires after 16:00.
            saveCharacter(CurrentCharacter, j);

            // A healthy character at home is spawned. The flies show at full volume once more than
            // a day has passed since lastWashing.
            if (CurrentCharacter.evolution != 0 && CurrentCharacter.isExcurtion == false && CurrentCharacter.sick == false)
            {
                instantiate = true;
                var loadedCharacter = Instantiate(Resources.Load(CurrentCharacter.id + "-level-" + CurrentCharacter.evolution, typeof(GameObject))) as GameObject;
                DateTime lastWash = CurrentCharacter.lastWashing.AddDays(1);
                if (DateTime.Compare(now, lastWash) > 0)
                {
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<Animator>().enabled = true;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<AudioSource>().enabled = true;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<SpriteRenderer>().enabled = true;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<AudioSource>().volume = 1f;
                }
                else
                {
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<Animator>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<AudioSource>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<SpriteRenderer>().enabled = false;
                    //DESACTIVE LES MOUCHES
                }
            }

            // A sick character at home is spawned with the Animator's sick flag set and mange at
            // 6. The flies follow the same one-day washing rule.
            if (CurrentCharacter.isExcurtion == false  && CurrentCharacter.sick == true)
            {
                instantiate = true;
                var characterMalade = Instantiate(Resources.Load(CurrentCharacter.id + "-level-" + CurrentCharacter.evolution, typeof(GameObject))) as GameObject;
                characterMalade.GetComponent<Animator>().SetBool("sick", true);
                characterMalade.GetComponent<Animator>().SetInteger("mange", 6);

                DateTime lastWash = CurrentCharacter.lastWashing.AddDays(1);
                if (DateTime.Compare(now, lastWash) > 0)
                {
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<Animator>().enabled = true;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<AudioSource>().enabled = true;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<SpriteRenderer>().enabled = true;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<AudioSource>().volume = 1f;
                }
                else
                {
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<Animator>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<AudioSource>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<SpriteRenderer>().enabled = false;
                    //DESACTIVE LES MOUCHES
                }
            }

            // At stage 1, a healthy character at home starts hidden: the chest is closed through
            // cache, and the Player, flies and MOUSSE2 objects are silenced and hidden. Update
            // opens the chest a few frames later.
            if (CurrentCharacter.evolution == 1)
            {
                if(CurrentCharacter.sick == false && CurrentCharacter.isExcurtion == false)
                {
                    GameObject.Find("coffre").GetComponent<Animator>().SetBool("cache", true);
                    GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().enabled = false;
                    GameObject.FindGameObjectWithTag("Player").GetComponent<SpriteRenderer>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<Animator>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<AudioSource>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<SpriteRenderer>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUSSE2").GetComponent<Animator>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUSSE2").GetComponent<AudioSource>().enabled = false;
                    GameObject.FindGameObjectWithTag("MOUSSE2").GetComponent<SpriteRenderer>().enabled = false;
                }
                // Each stage from 1 to 4 shows its own score panel.
                loadScore(1);
            }
            if (CurrentCharacter.evolution == 2)
            {
                loadScore(2);
            }
            if (CurrentCharacter.evolution == 3)
            {
                loadScore(3);
            }
            if (CurrentCharacter.evolution == 4)
            {
                loadScore(4);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // This branch runs every frame; the else part hides the UI and shows the ending video once,
        // when the ending is reached while the UI is still shown.
        if (CurrentCharacter.evolution == 4 && InventoryManager.Instance.GetItemQuantity(5100) == 1)
        {
            if (!instantiate)
            {
                var charactereFin = Instantiate(Resources.Load(CurrentCharacter.id + "-level-" + CurrentCharacter.evolution, typeof(GameObject))) as GameObject;
                instantiate = true;
                GameObject.Find("Button Inventaire close").SetActive(false);
                GameObject.Find("Scores").SetActive(false);
                GameObject.Find("Actions").SetActive(false);
                if (GameObject.FindGameObjectWithTag("MOUCHES"))
                {
                    GameObject.FindGameObjectWithTag("MOUCHES").SetActive(false);
                }
                var video = Instantiate(Resources.Load("cyclopassFinit", typeof(GameObject))) as GameObject;
            }
            else if (GameObject.Find("Actions"))
            {
                GameObject.Find("Button Inventaire close").SetActive(false);
                GameObject.Find("Scores").SetActive(false);
                GameObject.Find("Actions").SetActive(false);
                if (GameObject.FindGameObjectWithTag("MOUCHES"))
                {
                    GameObject.FindGameObjectWithTag("MOUCHES").SetActive(false);
                }
                var video = Instantiate(Resources.Load("cyclopassFinit", typeof(GameObject))) as GameObject;
            }
        }
        else
        {
            // Checked each frame, so a level reached during play promotes the stage at once.
            evolution();

            now = System.DateTime.Now;
            // Countdown while away. timeLeft.Hours leaves out days, which the 12-hour window never
            // reaches.
            if ((DateTime.Compare(now, derniereExcurtion) < 0) && GameObject.Find("TextMessage(Clone)") != null && CurrentCharacter.isExcurtion == true)
            {
                TimeSpan timeLeft = derniereExcurtion - now;
                GameObject.Find("TextMessage(Clone)").GetComponentInChildren<Text>().text = TextesManager.LoadTexte("bedroom001").Replace("[character.id]", CurrentCharacter.id) + timeLeft.Hours + " h " + timeLeft.Minutes + " min " + timeLeft.Seconds + " s";
            }

            // Excursion over with the message open: the text changes to the return message, the
            // character is spawned and isExcurtion is saved as false, so this branch runs once.
            if (DateTime.Compare(now, derniereExcurtion) > 0 && GameObject.Find("TextMessage(Clone)") != null && CurrentCharacter.isExcurtion == true)
            {
                TimeSpan timeLeft = derniereExcurtion - now;
                GameObject.Find("TextMessage(Clone)").GetComponentInChildren<Text>().text = TextesManager.LoadTexte("bedroom002").Replace("[character.id]", CurrentCharacter.id);
                var quicken = Instantiate(Resources.Load(CurrentCharacter.id + "-level-" + CurrentCharacter.evolution, typeof(GameObject))) as GameObject;
                instantiate = true;
                CurrentCharacter.isExcurtion = false;
                CharactersManager.SaveCharacters();
            }

            // Excursion over with no message open: the return message is shown and a sac prefab is
            // spawned along with the character.
            if (DateTime.Compare(now, derniereExcurtion) > 0 && GameObject.Find("TextMessage(Clone)") == null && CurrentCharacter.isExcurtion == true)
            {
                TimeSpan timeLeft = derniereExcurtion - now;
                TextesManager.AfficheTexte(TextesManager.LoadTexte("bedroom002").Replace("[character.id]", CurrentCharacter.id));
                var quicken = Instantiate(Resources.Load(CurrentCharacter.id + "-level-" + CurrentCharacter.evolution, typeof(GameObject))) as GameObject;
                instantiate = true;
                var Sac = Instantiate(Resources.Load("sac", typeof(GameObject))) as GameObject;
                CurrentCharacter.isExcurtion = false;
                CharactersManager.SaveCharacters();
            }

            // A recall set through scene.rappel ends the excursion now. lastExcurtion is reset to
            // MinValue, and the position becomes the loading manager's currentLevel plus _LEVEL.
            if (scene.rappel)
            {
                var rappe = Instantiate(Resources.Load(CurrentCharacter.id + "-level-" + CurrentCharacter.evolution, typeof(GameObject))) as GameObject;
                instantiate = true;
                CurrentCharacter.isExcurtion = false;
                CurrentCharacter.lastExcurtion = DateTime.MinValue;
                CurrentCharacter.CurrentPosition = GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().currentLevel + "_LEVEL";
                CharactersManager.SaveCharacters();
                // Cleared so the recall runs only once.
                scene.rappel = false;
            }

            // k counts frames from 1. After five frames at stage 1, with the character healthy and
            // the excursion time past, the chest's cache flag is cleared and k is set to 0, which
            // stops the count.
            if(k != 0)
            {
                k++;
            }
            if (GameObject.Find("coffre") && CurrentCharacter.sick == false)
            {
                if (k > 5 && CurrentCharacter.evolution == 1 && (DateTime.Compare(now, derniereExcurtion) > 0))
                {
                    GameObject.Find("coffre").GetComponent<Animator>().SetBool("cache", false);
                    k = 0;
                }
            }
            else
            {
                // With no chest, or a sick character, the count stops without opening the chest.
                k = 0;
            }

            if (instantiate)
            {
                // Hourly tick: once more than an hour has passed since lastHeatTime and hunger is
                // above 0.1, hunger drops by 0.1, health is recomputed and SetHeatTime restarts
                // the hour from now.
                DateTime lastHeatTime = GetHeatTime();
                lastHeatTime = lastHeatTime.AddHours(1);
                if (DateTime.Compare(now, lastHeatTime) > 0 && CurrentCharacter.hunger > 0.1)
                {
                    CurrentCharacter.hunger -= 0.1f;
                    CurrentCharacter.health = (CurrentCharacter.hunger + CurrentCharacter.mood) / 2;
                    SetHeatTime();
                    CharactersManager.SaveCharacters();
                }

                // The bars of the current stage are refreshed each frame with the 0 to 1 values.
                if (CurrentCharacter.evolution == 1)
                {
                    GameObject.Find("Barre-d-humeur-1").GetComponent<Scrollbar>().size = CurrentCharacter.mood;
                    GameObject.Find("Barre-de-faim-1").GetComponent<Scrollbar>().size = CurrentCharacter.hunger;
                    GameObject.Find("Barre-de-sante-1").GetComponent<Scrollbar>().size = CurrentCharacter.health;
                }
                if (CurrentCharacter.evolution == 2)
                {
                    GameObject.Find("Barre-d-humeur-2").GetComponent<Scrollbar>().size = CurrentCharacter.mood;
                    GameObject.Find("Barre-de-faim-2").GetComponent<Scrollbar>().size = CurrentCharacter.hunger;
                    GameObject.Find("Barre-de-sante-2").GetComponent<Scrollbar>().size = CurrentCharacter.health;
                }
                if (CurrentCharacter.evolution == 3)
                {
                    GameObject.Find("Barre-d-humeur-3").GetComponent<Scrollbar>().size = CurrentCharacter.mood;
                    GameObject.Find("Barre-de-faim-3").GetComponent<Scrollbar>().size = CurrentCharacter.hunger;
                    GameObject.Find("Barre-de-sante-3").GetComponent<Scrollbar>().size = CurrentCharacter.health;
                }
                if (CurrentCharacter.evolution == 4)
                {
                    GameObject.Find("Barre-d-humeur-4").GetComponent<Scrollbar>().size = CurrentCharacter.mood;
                    GameObject.Find("Barre-de-faim-4").GetComponent<Scrollbar>().size = CurrentCharacter.hunger;
                    GameObject.Find("Barre-de-sante-4").GetComponent<Scrollbar>().size = CurrentCharacter.health;
                }
            }
        }
    }

    /// <summary>
    /// Records a wash now; the flies stay off until a day after this.
    /// </summary>
    public static void changementLavage()
    {
        CurrentCharacter.lastWashing = System.DateTime.Now;
        saveCharacter(CurrentCharacter, j);
    }

    public static float GetHumeur()
    {
        return CurrentCharacter.hunger;
    }

    /// <summary>
    /// Read by the decay in Start and by the hourly tick in Update.
    /// </summary>
    public static DateTime GetHeatTime()
    {
        return CurrentCharacter.lastHeatTime;
    }

    /// <summary>
    /// Restarts the hourly hunger tick from now and saves.
    /// </summary>
    public static void SetHeatTime()
    {
        CurrentCharacter.lastHeatTime = System.DateTime.Now;
        saveCharacter(CurrentCharacter, j);
    }

    /// <summary>
    /// Marks the character sick and saves; the next Start then spawns it with the sick animation.
    /// </summary>
    public static void IsSick()
    {
        CurrentCharacter.sick = true;
        saveCharacter(CurrentCharacter, j);
    }

    public static void IsCurred()
    {
        CurrentCharacter.sick = false;
        saveCharacter(CurrentCharacter, j);
    }
    /// <summary>
    /// Applies an action's effect. Hunger and Mood are divided by the stage divisor, level is added
    /// unchanged and passed to GamerManager.SetScore, and health becomes the mean of hunger and
    /// mood. Example at stage 2: Hunger 25 adds 25 / 125 = 0.2.
    /// </summary>
    public static void changementHFM(float Health, float Hunger, float Mood, float level)
    {
        // Stage 0 keeps a divisor of 1.
        float div = 1;

        if (CurrentCharacter.evolution == 1)
            div = 100f;
        if (CurrentCharacter.evolution == 2)
            div = 125f;
        if (CurrentCharacter.evolution == 3)
            div = 150f;
        if (CurrentCharacter.evolution == 4)
            div = 175f;

        float tmpHunger = Hunger / div;
        float tmpMood = Mood / div;

        CurrentCharacter.hunger += tmpHunger;
        CurrentCharacter.mood += tmpMood;
        CurrentCharacter.level += level;

        // Values are held between 0.01 and 1. Health is clamped here but recomputed below.
        if (CurrentCharacter.health > 1f)
            CurrentCharacter.health = 1f;
        if (CurrentCharacter.hunger > 1f)
            CurrentCharacter.hunger = 1f;
        if (CurrentCharacter.mood > 1f)
            CurrentCharacter.mood = 1f;
        if (CurrentCharacter.health <= 0)
            CurrentCharacter.health = 0.01f;
        if (CurrentCharacter.hunger <= 0)
            CurrentCharacter.hunger = 0.01f;
        if (CurrentCharacter.mood <= 0)
            CurrentCharacter.mood = 0.01f;

        // Hunger and Mood both at -1 zero all three values after the clamp. Health stays 0, since
        // the mean of 0 and 0 is 0.
        if(Hunger == -1f && Mood == -1f)
        {
            CurrentCharacter.hunger = 0f;
            CurrentCharacter.health = 0f;
            CurrentCharacter.mood = 0f;
        }
        GamerManager.SetScore(level, CurrentCharacter.evolution);
        float sante = (CurrentCharacter.hunger + CurrentCharacter.mood) / 2;
        CurrentCharacter.health = sante;


        saveCharacter(CurrentCharacter, j);
    }

    /// <summary>
    /// Writes the item back at index num and saves the whole list through CharactersManager.
    /// </summary>
    private static void saveCharacter(CharactersItem characterToSave, int num)
    {
        s_characters[num] = characterToSave;
        CharactersManager.SaveCharacters();
    }

    /// <summary>
    /// Reloads the scene that is loaded now.
    /// </summary>
    static void levelChange()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Promotes the stage when level passes 200, 450 or 750. The old Player object is destroyed,
    /// the next prefab and score panel are loaded, and bedroom009 is shown.
    /// </summary>
    public void evolution()
    {
        GameObject characterToDelete = GameObject.FindGameObjectWithTag("Player");

        if (CurrentCharacter.evolution == 1 && CurrentCharacter.level > 200)
        {
            CurrentCharacter.evolution = 2;
            Destroy(characterToDelete);
            loadPlayer(CurrentCharacter.evolution);
            loadScore(CurrentCharacter.evolution);
            TextesManager.AfficheTexte(TextesManager.LoadTexte("bedroom009"));
        }
        if (CurrentCharacter.evolution == 2 && CurrentCharacter.level > 450)
        {
            CurrentCharacter.evolution = 3;
            Destroy(characterToDelete);
            loadPlayer(CurrentCharacter.evolution);
            loadScore(CurrentCharacter.evolution);
            TextesManager.AfficheTexte(TextesManager.LoadTexte("bedroom009"));
        }
        if (CurrentCharacter.evolution == 3 && CurrentCharacter.level > 750)
        {
            CurrentCharacter.evolution = 4;
            Destroy(characterToDelete);
            loadPlayer(CurrentCharacter.evolution);
            loadScore(CurrentCharacter.evolution);
            TextesManager.AfficheTexte(TextesManager.LoadTexte("bedroom009"));
        }
        if (CurrentCharacter.evolution == 4 && CurrentCharacter.level > 1100)
        {
        }
    }

    /// <summary>
    /// Shows only the score panel of stage evol and fills its bars. The evolution bar is the
    /// fraction of the stage's level span: 200, 250, 300 and 350 points starting from 0, 200, 450
    /// and 750. Example: stage 2 at level 325 gives (325 - 200) / 250 = 0.5.
    /// </summary>
    public void loadScore(int evol)
    {
        float percent = 0;
        GameObject.Find("Level-1").GetComponent<CanvasGroup>().alpha = 0f;
        GameObject.Find("Level-2").GetComponent<CanvasGroup>().alpha = 0f;
        GameObject.Find("Level-3").GetComponent<CanvasGroup>().alpha = 0f;
        GameObject.Find("Level-4").GetComponent<CanvasGroup>().alpha = 0f;
        GameObject.Find("Level-" + evol).GetComponent<CanvasGroup>().alpha = 1f;


        GameObject.Find("Barre-d-humeur-" + evol).GetComponent<Scrollbar>().size = CurrentCharacter.mood;
        GameObject.Find("Barre-de-faim-" + evol).GetComponent<Scrollbar>().size = CurrentCharacter.hunger;
        GameObject.Find("Barre-de-sante-" + evol).GetComponent<Scrollbar>().size = CurrentCharacter.health;

        if (evol == 1)
            percent = CurrentCharacter.level / 200f;
        if (evol == 2)
            percent = (CurrentCharacter.level - 200) / 250f;
        if (evol == 3)
            percent = (CurrentCharacter.level - 450) / 300f;
        if (evol == 4)
            percent = (CurrentCharacter.level - 750) / 350f;

        GameObject.Find("Barre-d-evolution-" + evol).GetComponent<Scrollbar>().size = percent;


        // The radio slot is hidden unless an item with id 2700 is in the inventory.
        Dictionary<long, InventoryItem> curItems = new Dictionary<long, InventoryItem>();
        curItems = InventoryManager.Instance.GetItems();

        bool ok = false;

        if (curItems.Count == 0)
            ok = false;
        else
        {
            foreach (InventoryItem curItem in curItems.Values)
            {
                if (curItem.id == 2700)
                    ok = true;
            }
        }
        
        
        if (ok == false && GameObject.Find("Radio Slot"))
            GameObject.Find("Radio Slot").SetActive(false);

        // The score text comes from the Score value in PlayerPrefs.
        GameObject.Find("Score" + CurrentCharacter.evolution).GetComponent<Text>().text = "Score : " + PlayerPrefs.GetFloat("Score");
    }

    /// <summary>
    /// Spawns the prefab for stage evol, opens the chest, and mutes and deactivates the flies.
    /// </summary>
    public void loadPlayer(int evol)
    {
        GameObject.Find("coffre").GetComponent<Animator>().SetBool("cache", false);
        var load = Instantiate(Resources.Load(CurrentCharacter.id + "-level-" + evol, typeof(GameObject))) as GameObject;
        // The flies are already off after an earlier evolution.
        if (GameObject.FindGameObjectWithTag("MOUCHES"))
        {
            GameObject.FindGameObjectWithTag("MOUCHES").GetComponent<AudioSource>().volume = 0f;
            GameObject.FindGameObjectWithTag("MOUCHES").SetActive(false);
        }
        instantiate = true;
    }
}
