/*
 * Runs the main menu: at start it fills the companion slots with prefabs of the owned characters
 * and the wild slots with the owned savages. It also handles submenu fades, the character ID card,
 * releasing a savage and a help text shown a limited number of times. Panels are swapped by two
 * coroutines that fade CanvasGroup alpha in 25 steps and move raycast blocking from one panel to
 * the other. OpenIDMenu builds the ID card and instantiates a tagged portrait so that fermerIDMenu
 * can find and destroy it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class SceneMenu : MonoBehaviour
{
    private string CHARACTERS_DATA_FILE;
    private string CHARACTERS_PRESETS_FILE;
    private GamerItem joueur;
    /// <summary>
    /// Holds the instances made by InstantiateCharacters; savage instances are not added, so
    /// ClearCharactersMenu leaves them in place.
    /// </summary>
    private List<GameObject> mCharacterInstanceList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        InstantiateCharacters();
        Instantiatesavages();
    }

    public void exit()
    {
        // Application.Quit has no effect in the editor, so there the log line is the only visible
        // result.
        Application.Quit();
        Debug.Log("Quit");
    }

    /// <summary>
    /// Fades the given submenu in over MainPanel; a null submenu is ignored.
    /// </summary>
    public void ouvrirSSMenu(GameObject ssmenu)
    {
        if (ssmenu != null)
        {
            GameObject main = GameObject.Find("MainPanel");
            StartCoroutine(fadeinSSMenu(ssmenu, main));
        }
    }

    public void fermerSSMenu(GameObject ssmenu)
    {
        if (ssmenu != null)
        {
            GameObject main = GameObject.Find("MainPanel");
            StartCoroutine(fadeoutSSMenu(ssmenu, main));
        }
    }

    /// <summary>
    /// Fills the ID card for the given character and swaps it in: portrait, name, type, level, up
    /// to seven trophy slots and three familiar slots.
    /// </summary>
    public void OpenIDMenu(string id)
    {
        GameObject main = GameObject.Find("MesTetroksId");
        CharactersItem perso = CharactersManager.RecupCharacter(id);
        GameObject photoId = GameObject.Find("MesTetroksPanel");

        DateTime cocon;
        bool isCocon = false;
        // A level-3 kryzelyf counts as a cocoon for 12 hours after the date stored under
        // KryzelyfCocon; for example, a stored 08:00 shows the cocoon portrait until 20:00.
        if (perso.id == "kryzelyf" && perso.evolution == 3 && PlayerPrefs.HasKey("KryzelyfCocon"))
        {
            cocon = Convert.ToDateTime(PlayerPrefs.GetString("KryzelyfCocon")).AddHours(12);
            if (DateTime.Compare(DateTime.Now, cocon) < 0)
            {
                isCocon = true;
            }
        }
        GameObject photoIDInstance;
        if (isCocon)
        {
            photoIDInstance = Instantiate(Resources.Load("kryzelyfIDCocon", typeof(GameObject))) as GameObject;

        }
        else
        {
            // The portrait prefab name is id + ID + evolution; for example, kryzelyf at level 2
            // loads kryzelyfID2.
            photoIDInstance = Instantiate(Resources.Load(perso.id + "ID" + perso.evolution, typeof(GameObject))) as GameObject;

        }
            photoIDInstance.transform.parent = GameObject.Find("photoId").transform;
            photoIDInstance.transform.GetComponent<RectTransform>().offsetMax = new Vector2(1, 1);
            photoIDInstance.transform.GetComponent<RectTransform>().offsetMin = new Vector2(1, 1);
            photoIDInstance.transform.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            // The tag lets fermerIDMenu find and destroy this portrait when the card closes.
            photoIDInstance.transform.tag = "photoID";
            GameObject.Find("nomId").GetComponent<Text>().text = perso.itemName;
            GameObject.Find("typeId").GetComponent<Text>().text = perso.id;
            GameObject.Find("niveauId").GetComponent<Text>().text = perso.evolution.ToString();

            //trophées
            Dictionary<long, InventoryItem> categoryContent = new Dictionary<long, InventoryItem>();
            string category = "trophee-" + perso.id.ToString();
            categoryContent = InventoryManager.Instance.GetItemsByCategory(category);
            int count = 0;
            // Each trophy fills the next slot in order, so count ends equal to the number of
            // trophies.
            for (int i = 0; i < categoryContent.Values.Count; i++)
            {
                count = i + 1;
                Sprite spr = new Sprite();
                spr = Resources.Load<Sprite>("Collectibles/trophees " + perso.id+"/Trophee " + perso.id + count.ToString());
                GameObject.Find("Trophee" + count.ToString()).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                GameObject.Find("Trophee" + count.ToString()).GetComponent<Image>().sprite = spr;
            }

            //familiers
            Dictionary<long, InventoryItem> famContent = new Dictionary<long, InventoryItem>();
            category = "familier-" + perso.id.ToString();
            famContent = InventoryManager.Instance.GetItemsByCategory(category);
            // The remaining slots up to seven are made transparent; with 2 trophies, Trophee3 to
            // Trophee7 are cleared.
            for (int i = count; i < 7; i++)
            {

                int j = i + 1;
                Sprite spr = new Sprite();
                GameObject.Find("Trophee" + j.ToString()).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                GameObject.Find("Trophee" + j.ToString()).GetComponent<Image>().sprite = spr;
            }
            count = 0;
            // Familiars follow the same pattern with three slots: a filled slot hides its
            // Familierback placeholder and an empty slot shows it. With 1 familiar, Familier1 is
            // shown and Familierback2 and Familierback3 stay visible.
            for (int i = 0; i < famContent.Values.Count; i++)
            {
                count = i + 1;
                Sprite spr = new Sprite();
                spr = Resources.Load<Sprite>("Collectibles/familier/familier"+perso.id + count.ToString());
                GameObject.Find("Familier" + count.ToString()).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                GameObject.Find("Familierback" + count.ToString()).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                GameObject.Find("Familier" + count.ToString()).GetComponent<Image>().sprite = spr;
            }
            for (int i = count; i < 3; i++)
            {

                int j = i + 1;
                Sprite spr = new Sprite();
                GameObject.Find("Familier" + j.ToString()).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                GameObject.Find("Familierback" + j.ToString()).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                GameObject.Find("Familier" + j.ToString()).GetComponent<Image>().sprite = spr;
            }

        // Reuses the fade-out coroutine with the roles swapped: MesTetroksPanel is passed as the
        // panel to fade out and MesTetroksId fades in.
        if (main != null)
        {
            StartCoroutine(fadeoutSSMenu(photoId, main));
        }
    }
    /// <summary>
    /// Fades the given card out, brings MesTetroksPanel back and destroys the tagged portrait.
    /// </summary>
    public void fermerIDMenu(GameObject ssmenu)
    {
        if (ssmenu != null)
        {
            GameObject main = GameObject.Find("MesTetroksPanel");
            StartCoroutine(fadeoutSSMenu(ssmenu, main));
            Destroy(GameObject.FindGameObjectWithTag("photoID"));
        }
    }

    /// <summary>
    /// 25 steps of 0.04 change alpha by 1.0 in total, with at least 0.01 s between steps. The main
    /// panel stops taking clicks at once, while the submenu starts taking them only after the fade
    /// ends.
    /// </summary>
    private IEnumerator fadeinSSMenu(GameObject ssmenu, GameObject main)
    {
        main.GetComponent<CanvasGroup>().blocksRaycasts = false;
        for (int i = 0; i < 25; i++)
        {
            yield return new WaitForSeconds(0.01f);
            ssmenu.GetComponent<CanvasGroup>().alpha += 0.04f;
            main.GetComponent<CanvasGroup>().alpha -= 0.04f;
        }
        ssmenu.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
    /// <summary>
    /// Mirror of the fade-in: the main panel takes clicks again at once, and the faded panel stops
    /// taking them only at the end.
    /// </summary>
    private IEnumerator fadeoutSSMenu(GameObject ssmenu, GameObject main)
    {
        main.GetComponent<CanvasGroup>().blocksRaycasts = true;
        for (int i = 0; i < 25; i++)
        {
            yield return new WaitForSeconds(0.01f);
            ssmenu.GetComponent<CanvasGroup>().alpha -= 0.04f;
            main.GetComponent<CanvasGroup>().alpha += 0.04f;
        }
        ssmenu.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    /// <summary>
    /// Places each owned character, in list order, into slots CaseCompagnie0, CaseCompagnie1 and so
    /// on. The prefab name is id plus evolution, for example kryzelyf3, unless the cocoon rule
    /// applies.
    /// </summary>
    public void InstantiateCharacters()
    {
        List<CharactersItem> oT = new List<CharactersItem>();
        oT = CharactersManager.OwnTetrok();
        for (int i = 0; i < oT.Count; i++)
        {
            DateTime cocon;
            bool isCocon = false;
            if (oT[i].id == "kryzelyf" && oT[i].evolution == 3 && PlayerPrefs.HasKey("KryzelyfCocon"))
            {
                cocon = Convert.ToDateTime(PlayerPrefs.GetString("KryzelyfCocon")).AddHours(12);
                if (DateTime.Compare(DateTime.Now, cocon) < 0)
                {
                    isCocon = true;
                }
            }
            GameObject characterInstance;
            if (isCocon)
            {
                characterInstance = Instantiate(Resources.Load("kryzelyfCocon", typeof(GameObject))) as GameObject;
                mCharacterInstanceList.Add(characterInstance);

            }
            else
            {
                string name = oT[i].id + oT[i].evolution;
                LogUtils.LogDebug(name);
                characterInstance = Instantiate(Resources.Load(name, typeof(GameObject))) as GameObject;
                mCharacterInstanceList.Add(characterInstance);

            }

            characterInstance.transform.parent = GameObject.Find("CaseCompagnie" + i).transform;
            characterInstance.transform.localPosition = new Vector3(0, 0, 0);
            characterInstance.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }

    public void ClearCharactersMenu()
    {
        if (mCharacterInstanceList == null)
            return;
        // Destroys the instances from last to first and then empties the list, so a later
        // InstantiateCharacters starts from an empty list.
        for (int i = mCharacterInstanceList.Count - 1; i >= 0; i--)
        {
            Destroy(mCharacterInstanceList[i]);
        }
        mCharacterInstanceList.Clear();
    }

    /// <summary>
    /// Each owned savage loads its id + Menu prefab into the matching CaseSauvage slot, counting
    /// from 0.
    /// </summary>
    public void Instantiatesavages()
    {
        List<CharactersItem> oT = new List<CharactersItem>();
        oT = CharactersManager.OwnSavages();
        for (int i = 0; i < oT.Count; i++)
        {
            GameObject characterInstance;

                characterInstance = Instantiate(Resources.Load(oT[i].id + "Menu", typeof(GameObject))) as GameObject;

            

            characterInstance.transform.parent = GameObject.Find("CaseSauvage" + i).transform;
            characterInstance.transform.localPosition = new Vector3(0, 0, 0);
            characterInstance.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }

    public void Relacher(GameObject type)
    {
        // creer un message de confirm avec oui et non et mettre le type dans le bouton oui pour qu'il detecte le savage a relacher

        string t = type.GetComponent<Text>().text;
        // The text of the passed object is used as the savage id and inserted into the menu001
        // message.
        TextesManager.AfficheTexte(TextesManager.LoadTexte("menu001").Replace("[character.id]", t));
        GameObject ouiInstance = Instantiate(Resources.Load("ouiRelacher", typeof(GameObject))) as GameObject;
        ouiInstance.transform.parent = GameObject.Find("TextMessage(Clone)").transform;
        ouiInstance.transform.localPosition = new Vector3(-138, -105, 0);
        // The yes button is given the id so it knows which savage to release.
        ouiInstance.GetComponent<Relacher>().id = t;
        GameObject nonInstance = Instantiate(Resources.Load("nonRelacher", typeof(GameObject))) as GameObject;
        nonInstance.transform.parent = GameObject.Find("TextMessage(Clone)").transform;
        nonInstance.transform.localPosition = new Vector3(138, -105, 0);
        // With Fermer removed, the player must answer yes or no.
        Destroy(GameObject.Find("Fermer"));
    }
    /// <summary>
    /// The help text menu000 appears on the first two calls only, counted in helpMenu.
    /// </summary>
    public void help()
    {
        int i = 0;
        if (PlayerPrefs.HasKey("helpMenu"))
        {
            i = PlayerPrefs.GetInt("helpMenu"); ;
        }
        if (i < 2)
        {
            TextesManager.AfficheTexteWait(TextesManager.LoadTexte("menu000"));
            PlayerPrefs.SetInt("helpMenu", (i + 1));
        }
    }
}
