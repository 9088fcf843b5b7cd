/*
 * Drives the garden scene: four hole objects each show a growth stage and a countdown worked out
 * from their planting time, and the player confirms planting a seed through a yes/no dialog. Awake
 * caches the scene objects by name and runs chargerTroues once, and Update then repeats it every
 * frame, reading each hole's state from the holesManager. That first pass can set afficheTextIntro
 * when a plant is ripe, so Start must run after it to decide which intro text to show. Planting
 * takes two calls: the three-argument planter stores Troue and Graine and opens the dialog, and
 * the parameterless planter or pasPlanter then uses or clears them.
 */
using System;
using UnityEngine;
using Vuforia;
using UnityEngine.UI;

public class SceneJardin : MonoBehaviour
{
    /// <summary>
    /// Gate for the three-argument planter: Awake sets it to true and the first call sets it to
    /// false, and nothing in this class sets it back to true.
    /// </summary>
    public bool afficheText;
    /// <summary>
    /// Raised by chargerTroues as soon as any hole reaches its harvest stage; Start reads it to
    /// decide whether to show the jardin005 text.
    /// </summary>
    public bool afficheTextIntro;
    /// <summary>
    /// Stops the jardin005 intro from showing: it is set when that intro is shown, and also when
    /// the captured epouvante character is placed.
    /// </summary>
    public bool TextIntroaffiche;

    /// <summary>
    /// Name of the hole GameObject chosen for planting; the parameterless planter looks it up with
    /// GameObject.Find, so it must match a scene object name such as Troue-1.
    /// </summary>
    public string Troue;
    /// <summary>
    /// Item name of the seed, passed with Troue when the plant is recorded in the holesManager.
    /// </summary>
    public string Graine;
    public holesItems TroueItem = new holesItems();
    private string level;
    private int nbAff;
    private int newAff;
    private GameObject ObjectTroue1;
    private GameObject ObjectTroue2;
    private GameObject ObjectTroue3;
    private GameObject ObjectTroue4;
    private GameObject ObjectPlante1;
    private GameObject ObjectPlante2;
    private GameObject ObjectPlante3;
    private GameObject ObjectPlante4;
    private GameObject ObjectTexte1;
    private GameObject ObjectTexte2;
    private GameObject ObjectTexte3;
    private GameObject ObjectTexte4;
    private string texte;


    /// <summary>
    /// Hole states refreshed on every chargerTroues call; troue n goes with the Troue-n, plantesn
    /// and horlogen objects.
    /// </summary>
    private holesItems troue1;
    private holesItems troue2;
    private holesItems troue3;
    private holesItems troue4;

    private void Awake()
    {
        // Removes the Scores and Actions objects before the garden UI is set up.
        Destroy(GameObject.Find("Scores"));
        Destroy(GameObject.Find("Actions"));
        // These lookups run only once and chargerTroues uses the cached references every frame, so
        // the named objects must exist when the scene loads.
        ObjectTroue1 = GameObject.Find("Troue-1");
        ObjectTroue2 = GameObject.Find("Troue-2");
        ObjectTroue3 = GameObject.Find("Troue-3");
        ObjectTroue4 = GameObject.Find("Troue-4");
        ObjectPlante1 = GameObject.Find("plantes1");
        ObjectPlante2 = GameObject.Find("plantes2");
        ObjectPlante3 = GameObject.Find("plantes3");
        ObjectPlante4 = GameObject.Find("plantes4");
        ObjectTexte1 = GameObject.Find("horloge1");
        ObjectTexte2 = GameObject.Find("horloge2");
        ObjectTexte3 = GameObject.Find("horloge3");
        ObjectTexte4 = GameObject.Find("horloge4");
        texte = ObjectTexte1.GetComponent<TextMesh>().text;
        // Shows the saved float score; for example, a stored 12 displays as Points : 12.
        GameObject.Find("Score0").GetComponent<Text>().text = "Points : " + PlayerPrefs.GetFloat("Score");
        afficheText = true;
        afficheTextIntro = false;
        TextIntroaffiche = false;
        // The first refresh runs here so the holes already show the right sprites, and
        // afficheTextIntro is set, before Start runs.
        chargerTroues();
    }
    // Use this for initialization
    void Start()
    {
        // When the epouvante character has been captured, it is placed in the garden and the
        // health bar is removed.
        CharactersItem perso = CharactersManager.RecupCharacter("epouvante");
        if (perso.isCapture)
        {
            GameObject persoInstance = Instantiate(Resources.Load("epouvante", typeof(GameObject))) as GameObject;
            persoInstance.transform.localPosition = new Vector3(0.2f, 1.3f, -1.0f);
            // The negative x scale mirrors the instance horizontally.
            persoInstance.transform.localScale = new Vector3(-1, 1, 1);
            Destroy(GameObject.Find("Barre-de-sante"));
            // Setting this blocks the jardin005 text below, so the epouvante message takes
            // priority.
            TextIntroaffiche = true;
            if (!GameObject.Find("TextMessage(Clone)"))
            {
                // The JardinMonolik counter limits jardin006 to two showings, while it reads 0 and
                // then 1.
                var intro = PlayerPrefs.GetInt("JardinMonolik");
                if (intro < 2)
                {
                    TextesManager.AfficheTexte(TextesManager.LoadTexte("jardin006"));
                    PlayerPrefs.SetInt("JardinMonolik", (intro + 1));
                }
            }
        }

        // Shown only when the first chargerTroues pass found a ripe plant, no message window is
        // open and the epouvante branch above did not claim the intro.
        if (afficheTextIntro && !GameObject.Find("TextMessage(Clone)") && !TextIntroaffiche)
        {
            TextIntroaffiche = true;
            TextesManager.AfficheTexte(TextesManager.LoadTexte("jardin005"));
        }

        // The level name also serves as the PlayerPrefs key that counts how often the welcome text
        // was shown.
        level = GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().currentLevel.ToString();
        nbAff = PlayerPrefs.GetInt(level);
        newAff = 0;
        // The welcome text jardin001 appears at most twice, and only when the level is JARDIN and
        // no other message window is open.
        if (nbAff<2 && !GameObject.Find("TextMessage(Clone)") && level=="JARDIN")
        {
            TextesManager.AfficheTexte(TextesManager.LoadTexte("jardin001"));
            newAff =  nbAff + 1;
            PlayerPrefs.SetInt(level, newAff);
        }
    }

    // Update is called once per frame
    void Update()
    {
        chargerTroues();
    }

    /// <summary>
    /// Fetches the four hole states and works out each occupied hole's stage from its planting
    /// time: stage1 before 30 minutes, stage2 between 30 and 60 minutes, and stage3 with the
    /// harvest label after 60 minutes. For example, a plant set at 10:00 and checked at 10:45 shows
    /// a countdown of 15min 0s and the stage2 sprite. Free holes get a blank label.
    /// </summary>
    public void chargerTroues()
    {
        // One timestamp is taken for the whole call, so all four holes are compared against the
        // same instant.
        DateTime currentMinutes = DateTime.Now;
        troue1 = GameObject.Find("_holesManager").GetComponent<holesManager>().RecupHoles("Troue-1");
        troue2 = GameObject.Find("_holesManager").GetComponent<holesManager>().RecupHoles("Troue-2");
        troue3 = GameObject.Find("_holesManager").GetComponent<holesManager>().RecupHoles("Troue-3");
        troue4 = GameObject.Find("_holesManager").GetComponent<holesManager>().RecupHoles("Troue-4");

        if (!troue1.libre)
        {
            // Time left until the plant is ripe; once the hour has passed, the harvest label
            // replaces this countdown.
            TimeSpan tempsRestant = (troue1.plantationDate.AddHours(1) - currentMinutes);
            DateTime dateMi = troue1.plantationDate.AddMinutes(30);
            DateTime dateMax = troue1.plantationDate.AddHours(1);

            SpriteRenderer sr = ObjectTroue1.GetComponentInChildren<SpriteRenderer>();
            Sprite spr = new Sprite();
            // TimeSpan.Minutes is only the minutes component, which under one hour equals the full
            // number of remaining minutes.
            ObjectTexte1.GetComponent<TextMesh>().text = tempsRestant.Minutes + "min " + tempsRestant.Seconds + "s";
            if (DateTime.Compare(currentMinutes, dateMi) < 0)
            {
                // The sprite path is built from the plant name; for example, a plante value of
                // rose loads Jardin/rose_stade1.
                spr = Resources.Load<Sprite>("Jardin/" + troue1.plante + "_stade1");
            }
            if (DateTime.Compare(currentMinutes, dateMi) > 0 && DateTime.Compare(currentMinutes, dateMax) < 0)
            {
                spr = Resources.Load<Sprite>("Jardin/" + troue1.plante + "_stade2");
            }
            if (DateTime.Compare(currentMinutes, dateMax) > 0)
            {
                spr = Resources.Load<Sprite>("Jardin/" + troue1.plante + "_stade3");
                // The plantes component is added only if it is missing, so it is not added again
                // on every frame while the plant stays ripe.
                if (!ObjectPlante1.GetComponent<plantes>())
                {
                    ObjectPlante1.AddComponent<plantes>();
                }
                ObjectTexte1.GetComponent<TextMesh>().text = "tu peux\r\n récolter";
                // Any ripe hole raises the intro flag, and this method never clears it.
                if (!afficheTextIntro)
                {
                    afficheTextIntro = true;
                }
            }
            sr.sprite = spr;
        }
        else
        {
            // A single space rather than empty text clears the countdown of a free hole.
            ObjectTexte1.GetComponent<TextMesh>().text = " ";
        }
        // Holes 2 to 4 repeat the same timing and sprite steps with their own cached objects.
        if (!troue2.libre)
        {
            TimeSpan tempsRestant = (troue2.plantationDate.AddHours(1) - currentMinutes);
            DateTime dateMi = troue2.plantationDate.AddMinutes(30);
            DateTime dateMax = troue2.plantationDate.AddHours(1);
            SpriteRenderer sr = ObjectTroue2.GetComponentInChildren<SpriteRenderer>();
            Sprite spr = new Sprite();
            ObjectTexte2.GetComponent<TextMesh>().text = tempsRestant.Minutes + "min " + tempsRestant.Seconds + "s";
            if (DateTime.Compare(currentMinutes, dateMi) < 0)
            {
                spr = Resources.Load<Sprite>("Jardin/" + troue2.plante + "_stade1");
            }
            if (DateTime.Compare(currentMinutes, dateMi) > 0 && DateTime.Compare(currentMinutes, dateMax) < 0)
            {
                spr = Resources.Load<Sprite>("Jardin/" + troue2.plante + "_stade2");
            }
            if (DateTime.Compare(currentMinutes, dateMax) > 0)
            {
                spr = Resources.Load<Sprite>("Jardin/" + troue2.plante + "_stade3");
                if (!ObjectPlante2.GetComponent<plantes>())
                {
                    ObjectPlante2.AddComponent<plantes>();
                }
                ObjectTexte2.GetComponent<TextMesh>().text = "tu peux\r\n récolter";
                if (!afficheTextIntro)
                {
                    afficheTextIntro = true;
                }
            }
            sr.sprite = spr;
        }
        else
        {
            ObjectTexte2.GetComponent<TextMesh>().text = " ";
        }
        if (!troue3.libre)
        {
            TimeSpan tempsRestant = (troue3.plantationDate.AddHours(1) - currentMinutes);
            DateTime dateMi = troue3.plantationDate.AddMinutes(30);
            DateTime dateMax = troue3.plantationDate.AddHours(1);
            SpriteRenderer sr = ObjectTroue3.GetComponentInChildren<SpriteRenderer>();
            Sprite spr = new Sprite();
            ObjectTexte3.GetComponent<TextMesh>().text = tempsRestant.Minutes + "min " + tempsRestant.Seconds + "s";
            if (DateTime.Compare(currentMinutes, dateMi) < 0)
            {
                spr = Resources.Load<Sprite>("Jardin/" + troue3.plante + "_stade1");
            }
            if (DateTime.Compare(currentMinutes, dateMi) > 0 && DateTime.Compare(currentMinutes, dateMax) < 0)
            {
                spr = Resources.Load<Sprite>("Jardin/" + troue3.plante + "_stade2");
            }
            if (DateTime.Compare(currentMinutes, dateMax) > 0)
            {
                spr = Resources.Load<Sprite>("Jardin/" + troue3.plante + "_stade3");
                if (!ObjectPlante3.GetComponent<plantes>())
                {
                    ObjectPlante3.AddComponent<plantes>();
                }
                ObjectTexte3.GetComponent<TextMesh>().text = "tu peux\r\n récolter";
                if (!afficheTextIntro)
                {
                    afficheTextIntro = true;
                }
            }
            sr.sprite = spr;
        }
        else
        {
            ObjectTexte3.GetComponent<TextMesh>().text = " ";
        }
        if (!troue4.libre)
        {
            TimeSpan tempsRestant = (troue4.plantationDate.AddHours(1) - currentMinutes);
            DateTime dateMi = troue4.plantationDate.AddMinutes(30);
            DateTime dateMax = troue4.plantationDate.AddHours(1);
            SpriteRenderer sr = ObjectTroue4.GetComponentInChildren<SpriteRenderer>();
            Sprite spr = new Sprite();
            ObjectTexte4.GetComponent<TextMesh>().text = tempsRestant.Minutes + "min " + tempsRestant.Seconds + "s";
            if (DateTime.Compare(currentMinutes, dateMi) < 0)
            {
                spr = Resources.Load<Sprite>("Jardin/" + troue4.plante + "_stade1");
            }
            if (DateTime.Compare(currentMinutes, dateMi) > 0 && DateTime.Compare(currentMinutes, dateMax) < 0)
            {
                spr = Resources.Load<Sprite>("Jardin/" + troue4.plante + "_stade2");
            }
            if (DateTime.Compare(currentMinutes, dateMax) > 0)
            {
                spr = Resources.Load<Sprite>("Jardin/" + troue4.plante + "_stade3");
                if (!ObjectPlante4.GetComponent<plantes>())
                {
                    ObjectPlante4.AddComponent<plantes>();
                }
                ObjectTexte4.GetComponent<TextMesh>().text = "tu peux\r\n récolter";
                if (!afficheTextIntro)
                {
                    afficheTextIntro = true;
                }
            }
            sr.sprite = spr;
        }
        else
        {
            ObjectTexte4.GetComponent<TextMesh>().text = " ";
        }
    }

    /// <summary>
    /// Drops the pending planting choice without changing any hole.
    /// </summary>
    public void pasPlanter()
    {
        Troue = string.Empty;
        Graine = string.Empty;
    }

    /// <summary>
    /// Completes the planting stored by the three-argument overload: it puts the young-shoot sprite
    /// on the chosen hole, records the seed in the holesManager and then clears the pending choice.
    /// Troue must still hold a valid object name at this point, because GameObject.Find is called
    /// on it.
    /// </summary>
    public void planter()
    {
        SpriteRenderer sr = GameObject.Find(Troue).GetComponentInChildren<SpriteRenderer>();
        Sprite spr = new Sprite();
        spr = Resources.Load<Sprite>("Jardin/" + "jeunePousse");
        sr.sprite = spr;
        GameObject.Find("_holesManager").GetComponentInChildren<holesManager>().PlanteInHole(Troue, Graine);
        Troue = string.Empty;
        Graine = string.Empty;
    }
    /// <summary>
    /// Starts a planting request: it stores the hole and seed and then, if no message window is
    /// open, shows a confirm dialog for a free hole or the jardin003 text for an occupied one.
    /// </summary>
    public void planter(string troue, InventoryItemPresets graine, GameObject selected)
    {
        if (afficheText)
        {
            Troue = troue;
            Graine = graine.itemName;
            // Clearing the flag makes later calls do nothing until afficheText is set to true
            // again.
            afficheText = false;
            TroueItem = GameObject.Find("_holesManager").GetComponentInChildren<holesManager>().RecupHoles(troue);
            if (!GameObject.Find("TextMessage(Clone)"))
            {
                if (TroueItem.libre)
                {
                    TextesManager.AfficheTexte(TextesManager.LoadTexte("jardin002").Replace("[graine]", graine.itemName));
                    GameObject ouiInstance = Instantiate(Resources.Load("ouiPlanter", typeof(GameObject))) as GameObject;
                    // The buttons are attached to the message window that AfficheTexte has just
                    // opened, so that window must exist under the name TextMessage(Clone).
                    ouiInstance.transform.parent = GameObject.Find("TextMessage(Clone)").transform;
                    ouiInstance.transform.localPosition = new Vector3(-138, -105, 0);
                    // The yes button is given the seed item and the selected object.
                    ouiInstance.GetComponent<BoutonFenetre>().objet = graine;
                    ouiInstance.GetComponent<BoutonFenetre>().selected = selected;
                    GameObject nonInstance = Instantiate(Resources.Load("nonPlanter", typeof(GameObject))) as GameObject;
                    nonInstance.transform.parent = GameObject.Find("TextMessage(Clone)").transform;
                    nonInstance.transform.localPosition = new Vector3(138, -105, 0);
                    // Removing the Fermer button leaves yes and no as the only ways to close the
                    // dialog.
                    Destroy(GameObject.Find("Fermer"));
                }
                else
                {
                    TextesManager.AfficheTexte(TextesManager.LoadTexte("jardin003"));
                }
            }
        }
    }
}
