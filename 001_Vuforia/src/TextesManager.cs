/*
 * Loads the game's text presets from a serialized resource and shows texts on screen. A text
 * appears either as an instantiated "TextMessage" card that fades in under CanvasPrincipal, or
 * through one of two UIMessagePanel components. Texts are kept in a static list and looked up by
 * id, and the list is loaded on first lookup if Start has not filled it yet. Static methods cannot
 * run coroutines themselves, so every fade or delayed display is started on the Timer singleton.
 * The component is a singleton that survives scene loads; duplicates destroy themselves in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;



public class TextesManager : MonoBehaviour {

    static TextesManager instance;

    // Nom du dossier de textes.
    static string TEXTES_PRESETS_FILE = "TextesPresets/textesPresets";



    static string position;


    // Liste des textes
    public static List<TextesItemPresets> textesItemsPresets = new List<TextesItemPresets>();


    // Dernier dialogue lancé
    static DateTime lastSavagesMovement = System.DateTime.Now;

    // Par défaut on ne conserve pas les instances lors d'un changement de scène
    static bool DONT_DESTROY_ON_LOAD = false;

    [SerializeField]
    public UIMessagePanel msgPanel;
    [SerializeField]
    public UIMessagePanel msgPanelButton;

    // Getter de l'instance du singleton
    public static TextesManager Instance
    {
        get
        {
            if (instance == null)
            {
                // AddComponent runs Awake immediately, and Awake already stores this instance and
                // marks it persistent, whatever DONT_DESTROY_ON_LOAD holds.
                instance = new GameObject("TextesManager").AddComponent<TextesManager>();

                // Persistent si déjà dans la situation de base
                if (DONT_DESTROY_ON_LOAD)
                {
                    DontDestroyOnLoad(instance.gameObject);
                }
            }
            return instance;
        }
    }

    /***************
     * Unity Scripts
     ***************/

    void Awake()
    {
        if (instance == null)
        {
            // Singleton : S'applique aussi aux objets enfants
            DontDestroyOnLoad(gameObject);

            // Mise à jour de l'instance globale
            instance = this;
        }
        else if (instance != this)
        {
            // Supprime l'objet courant, pas le Singleton !
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Chargement des textes
        LoadTextes();
    }

    void Update()
    {
    }

    // Charge la liste des textes
    public static void LoadTextes()
    {
        // Chargement des configurations de texte
        TextAsset file = Resources.Load<TextAsset>(TEXTES_PRESETS_FILE);
        // The cast expects a serialized List<TextesItemPresets>; any other type leaves the list
        // null, and LoadTexte then reloads on its next call.
        Stream stream = new MemoryStream(file.bytes);
        BinaryFormatter bf = new BinaryFormatter();
        textesItemsPresets = bf.Deserialize(stream) as List<TextesItemPresets>;
    }

    public static string LoadTexte(string identifiant)
    {
        // S'il n'y a pas de Textes Items chargés, on les charge
        if (textesItemsPresets == null || textesItemsPresets.Count == 0)
        {
            LoadTextes();
        }

        string toReturn = null;
        // Linear search that returns the content of the first matching id. With no match the
        // result stays null, so callers that call Replace on it need the id to exist.
        for (int i = 0; i < textesItemsPresets.Count; i++)
        {
            if (identifiant.Equals(textesItemsPresets[i].id))
            {
                toReturn = textesItemsPresets[i].contenu;
                break;
            }

        }
        return toReturn;
    }

    public static void AfficheTexte(string texte)
    {
        // The clone is named "TextMessage(Clone)", which is how BoutonFenetre finds and closes it.
        // The prefab's CanvasGroup is faded in from its starting alpha.
        GameObject card = Instantiate(Resources.Load("TextMessage", typeof(GameObject))) as GameObject;
        card.transform.SetParent(GameObject.Find("CanvasPrincipal").transform);
        card.transform.localPosition = new Vector3(0f, -10f, 0f);
        Text message = card.GetComponentInChildren<Text>();
        message.text = texte;
        if (card.GetComponent<CanvasGroup>() != null)
        {
            Timer.Instance.StartCoroutine(fadein(card.GetComponent<CanvasGroup>()));
        }

    }

    public void AfficheTexte2(string texte)
    {
        // The panel is looked up by name only once and then kept in the serialized field.
        if (msgPanel == null) msgPanel = GameObject.Find("Panel_Message").GetComponent<UIMessagePanel>();

        Timer.Instance.StartCoroutine(ShowMessagePanelDelayed(msgPanel, null, null, texte));

    }

    public void AfficheTexte3(string texte)
    {
        if (msgPanelButton == null) msgPanelButton = GameObject.Find("Panel_Message_Button").GetComponent<UIMessagePanel>();

        Timer.Instance.StartCoroutine(ShowMessagePanelDelayed(msgPanelButton, null, null, texte));

    }

    static IEnumerator fadein(CanvasGroup message)
    {
        // Each 0.001 s wait lasts at least one frame, so the fade spans about 26 frames. 26 steps
        // of 0.04 add 1.04, and CanvasGroup clamps alpha at 1, so a card that starts at 0 ends
        // fully opaque.
        const float secs = .001f;
        if (message != null)
        {
            for (int i = 0; i < 26; i++)
            {
                yield return new WaitForSeconds(secs);
                message.alpha += 0.04f;
            }
        }
    }

    public static void AfficheTexteWait(string texte)
    {
        GameObject card = Instantiate(Resources.Load("TextMessage", typeof(GameObject))) as GameObject;
        card.transform.SetParent(GameObject.Find("CanvasPrincipal").transform);
        card.transform.localPosition = new Vector3(0f, -10f, 0f);
        Text message = card.GetComponentInChildren<Text>();
        message.text = texte;
        if (card.GetComponent<CanvasGroup>() != null)
        {
            Timer.Instance.StartCoroutine(fadeinWait(card.GetComponent<CanvasGroup>()));
        }

    }

    static IEnumerator fadeinWait(CanvasGroup message)
    {
        // Same fade as fadein, started only after a one-second pause.
        yield return new WaitForSeconds(1f);
        const float secs = .001f;
        if (message != null)
        {
            for (int i = 0; i < 26; i++)
            {
                yield return new WaitForSeconds(secs);
                message.alpha += 0.04f;
            }
        }
    }

    IEnumerator ShowMessagePanelDelayed(UIMessagePanel msgPanel, Sprite itemSprite, Sprite backgroundSprite, string textStr)
    {
        // Unity's object truth test skips everything when the panel is missing or destroyed.
        if (msgPanel)
        {
            // D'abord il faut l'activer avant de faire quoi que ce soit
            msgPanel.gameObject.SetActive(true);

            // Fermer les autres fenêtres 
            if (HideVisiblePanels())
            {
                // When a visible panel was just hidden, the new panel is shown only after one
                // frame plus 0.5 s.
                float length = 0.5f;
                yield return new WaitForEndOfFrame();
                yield return new WaitForSeconds(length);
            }

            // Texte explicatif
            if (!string.IsNullOrEmpty(textStr))
            {
                // Se renseigner ici si on veut un composant récupérable préalablement, pas via l'interface générée par le script (bof)
                Text textComp = msgPanel.GetComponentInChildren<Text>();
                if (textComp)
                {
                    textComp.text = textStr;
                }
            }

            


			// UIMessagePanel
			msgPanel.SetItemSprite (itemSprite);
			// AfficheTexte2 and AfficheTexte3 both pass null for the two sprites.
			msgPanel.SetBackgroundSprite (backgroundSprite);

            // Afficher le panneau
            msgPanel.Show(true);

            yield return null;
        }
        yield break;
    }

    public void HidePanel(UIMessagePanel msgPanel)
    {
        // Masquer le panneau
        msgPanel.Show(false);
    }

    /*********
     * Helpers
     *********/
    #region Helpers

    bool HideVisiblePanels()
    {
        bool panelHidden = false;
        // This checks the msgPanel field, not the panel passed to ShowMessagePanelDelayed, so
        // showing either panel hides only the plain message panel. The result tells the caller
        // whether to wait.
        if (msgPanel.isShown)
        {
            msgPanel.Show(false);
            panelHidden = true;
        }
        return panelHidden;
    }

    #endregion Helpers

}
