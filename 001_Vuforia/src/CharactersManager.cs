using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Holds every character's state in static lists shared by all scenes. SaveCharacters writes the
/// list to persistentDataPath with BinaryFormatter.
/// </summary>
public class CharactersManager : MonoBehaviour
{
    private static CharactersManager instance;
    private static string position;

    public delegate void OnTetrokCapturedEvent(string tetrokId);
    public static event OnTetrokCapturedEvent onTetrokCaptured;


	private static string CHARACTERS_DATA_FILE         = "/charactersInfo.dat";
	private static string CHARACTERS_PRESETS_FILE      = "CharactersPresets/charactersPresets";

    public static List<CharactersItem>    curCharactersItems                = new List<CharactersItem>();
	public static List<CharactersItemPresets> charactersItemsPresets        = new List<CharactersItemPresets>();

    public static List<CharactersItem> savagesCharactersItems               = new List<CharactersItem>();
    public static List<CharactersItem> ChosenSavagesCharactersItems         = new List<CharactersItem>();
                                   
    static DateTime lastSavagesMovement                                     = DateTime.Now;
    
    
    private static void HandleOnTetrokCaptured(string tetrokId)
    {
        if (onTetrokCaptured != null)
        {
            onTetrokCaptured(tetrokId);
        }
    }


// GAME FUNCTIONS ***************************************************
    
    void Awake ()
    {
        // Keeps the first instance across scene loads and destroys later duplicates.
        // LoadCharacters still runs for every instance, including one being destroyed.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        } 
        LoadCharacters();
    }

	void Start () {
	    LoadCharacters ();
	    UpdateCharacters ();
        
	    // Savages spirit movement initialization --------------------------------------
        foreach (var c in curCharactersItems)
            if (c.category == "tetrok_sauvage" && !c.isCapture)
            {
                savagesCharactersItems.Add(c);
                // Ends up holding the last matching savage's timestamp. With no uncaptured savage
                // it keeps its value from class load, so the daily shuffle is skipped.
                lastSavagesMovement = c.lastPositionMovement;
            }

        // daily movement shuffle
        if (DateTime.Compare(DateTime.Now, lastSavagesMovement.AddDays(1)) > 0)
        {
            // Fisher-Yates shuffle. Random.Range(int, int) excludes its maximum, so randomIndex
            // lies in [index, Count - 1].
            for (int index = 0; index < savagesCharactersItems.Count; index++)
            {

                var temp = savagesCharactersItems[index];
                int randomIndex = UnityEngine.Random.Range(index, savagesCharactersItems.Count);

                savagesCharactersItems[index] = savagesCharactersItems[randomIndex];
                savagesCharactersItems[randomIndex] = temp;
            }

            // new positions
            List<string> positions = new List<string>();
            positions.Add("grotte"); positions.Add("arbre"); positions.Add("chemin"); positions.Add("ile");
            
            for (int index = 0; index < positions.Count; index++)
            {
                string temp = positions[index];
                int randomIndex       = UnityEngine.Random.Range(index, positions.Count);

                positions[index] = positions[randomIndex];
                positions[randomIndex]  = temp;
            }

            // Capped at three and at the savage count, so positions[i] (four entries) is always in
            // range.
            int newNumberOfSavages = 3;
            if (savagesCharactersItems.Count < 3)
                newNumberOfSavages = savagesCharactersItems.Count;

            // first three in savagesCharactersItems(after shuffle) are concerned 
            for (int i = 0; i < newNumberOfSavages ; i++)           // for now - only the three first savages will be able to leave from the forest
            {
                savagesCharactersItems[i].CurrentPosition = positions[i];
                ChosenSavagesCharactersItems.Add(savagesCharactersItems[i]);
            }
            
            
            // character position modification
            for (int i = 0; i < curCharactersItems.Count; i++)
            {
                // Every character gets its timestamp reset. The three named ids get fixed homes,
                // and chosen savages then override them. Other characters keep their
                // CurrentPosition.
                curCharactersItems[i].lastPositionMovement = DateTime.Now;
                position = curCharactersItems[i].CurrentPosition;

                if (curCharactersItems[i].id == "cyclopass")
                    position = "BEDROOM_LEVEL";
                if (curCharactersItems[i].id == "kryzelyf")
                    position = "CHAMP_LEVEL";
                if (curCharactersItems[i].id == "narborok")
                    position = "FOREST_LEVEL";
                for (int j = 0; j < ChosenSavagesCharactersItems.Count; j++)
                    if (ChosenSavagesCharactersItems[j].id == curCharactersItems[i].id)
                        position = ChosenSavagesCharactersItems[j].CurrentPosition;

                curCharactersItems[i].CurrentPosition = position;
            }
            SaveCharacters();
        }
    }

    public static void UpdateCharacters()
    {
        DateTime CurTime = DateTime.Now;
        foreach (var c in curCharactersItems)
        {
            // A character on an excursion returns home once 8 hours have passed since
            // lastExcurtion.
            if (c.id == "cyclopass" && DateTime.Compare(CurTime, c.lastExcurtion.AddHours(8)) > 0 && c.isExcurtion)
                c.CurrentPosition = "BEDROOM_LEVEL";
            if (c.id == "kryzelyf" && DateTime.Compare(CurTime, c.lastExcurtion.AddHours(8)) > 0 && c.isExcurtion)
                c.CurrentPosition = "CHAMP_LEVEL";
            if (c.id == "narborok" && DateTime.Compare(CurTime, c.lastExcurtion.AddHours(8)) > 0 && c.isExcurtion)
                c.CurrentPosition = "FOREST_LEVEL";


            DateTime returnTime = c.lastHeatTime;
            // A tetrok never fed is not away
            if (returnTime == DateTime.MinValue)
                continue;
            TimeSpan timeSpan = CurTime - returnTime;
            // Hours are truncated, so 2h50m counts as 2. Example: hunger 0.8 and mood 0.6 after 3
            // hours become 0.5 and 0.45, giving health 0.475.
            int hoursDif = (int)timeSpan.TotalHours;
            
            float newHungerValue = c.hunger - hoursDif * 0.1f;
            float newMoodValue = c.mood - hoursDif * 0.05f;

            // Floored at 0.01, so neither value reaches zero or goes negative.
            if (newHungerValue <= 0)
                newHungerValue = 0.01f;
            if (newMoodValue <= 0)
                newMoodValue = 0.01f;

            c.hunger = newHungerValue;
            c.mood = newMoodValue;
            c.health = (newHungerValue + newMoodValue) / 2;
            // Each hour away counts once: the habitat takes off only what is left when it opens
            c.lastHeatTime = returnTime.AddHours(hoursDif);
        }

        // Writes the file on every call, including each IsThere.
        SaveCharacters();
    }

	/// <summary>
	/// Returns the first match or null. Entries with a null or empty id are skipped.
	/// </summary>
	public static CharactersItem RecupCharacter(string identifiant)
	{
		CharactersItem item = null;

		for (int i = 0; i < curCharactersItems.Count; i++) {
			if (!string.IsNullOrEmpty(curCharactersItems [i].id)) {
				if (curCharactersItems [i].id.Equals(identifiant)) {
					item = curCharactersItems [i];
					break;
				}
			}
		}

		return item;
	}

	/// <summary>
	/// Reloads presets on every call. The last match wins, and an unknown id gives a new default
	/// preset.
	/// </summary>
	public static CharactersItemPresets RecupCharacterPreset(string identifiant)
	{
		LoadCharactersPresets ();

		CharactersItemPresets itemBonus = new CharactersItemPresets ();
		foreach (var bonus in charactersItemsPresets) {
			if (bonus.id == identifiant) {
				itemBonus = bonus;
			}
		}

		return itemBonus;
	}
    
	/// <summary>
	/// Replaces every entry with the same id. If none matches, the list is unchanged but still
	/// saved.
	/// </summary>
	public static void SaveCharacter(CharactersItem player)
	{
		for (int i = 0 ; i < curCharactersItems.Count ; i++) {
			if (curCharactersItems [i].id == player.id) {
				curCharactersItems [i] = player;
			}
		}
		SaveCharacters ();
	}

	public static void SaveCharacters()
	{
		BinaryFormatter bf = new BinaryFormatter();

		// File.Create truncates any existing save.
		FileStream fileStream = File.Create(Application.persistentDataPath + CHARACTERS_DATA_FILE);

		bf.Serialize(fileStream, CharactersManager.curCharactersItems);
		fileStream.Close();
	}

	public static void LoadCharacters()
	{
		string filepath = Application.persistentDataPath + CHARACTERS_DATA_FILE;

		// A missing file or an empty stored list builds the list from presets. If the file is
		// missing but memory already holds entries, InitCharacterList keeps them.
		if (File.Exists(filepath))
		{
			BinaryFormatter bf = new BinaryFormatter();
			FileStream fileStream = File.Open(filepath, FileMode.Open);

			try
			{
				CharactersManager.curCharactersItems = bf.Deserialize(fileStream) as List<CharactersItem>;
			}
			finally
			{
				fileStream.Close();
			}

			if (CharactersManager.curCharactersItems.Count == 0)
			{
				InitCharacterList();
			}
		}
		else
		{
			InitCharacterList ();
		}
	}

	private static void LoadPresets()
	{
		// Loads only when empty, unlike LoadCharactersPresets, which always overwrites.
		if (CharactersManager.charactersItemsPresets.Count > 0)
			return; // We do not want to overwrite presets if there is some
		TextAsset asset = Resources.Load(CHARACTERS_PRESETS_FILE, typeof(TextAsset)) as TextAsset;
		Stream stream = new MemoryStream(asset.bytes);
		BinaryFormatter bf = new BinaryFormatter();
		CharactersManager.charactersItemsPresets = bf.Deserialize(stream) as List<CharactersItemPresets>;
	}

	// Sets the CharactersManager.curCharactersItems from the CharactersItemPresets presets file
	private static bool InitCharacterList()
	{
		// Refuses to run on a non-empty list, so existing state is never replaced here.
		if (CharactersManager.curCharactersItems.Count > 0)
		{
			LogUtils.LogError("CharactersManager", "Trying to initialize \"curCharactersItems\"" + 
			                                     "but list is not empty.");
			return false;
		}

		if (CharactersManager.charactersItemsPresets.Count == 0)
		{
			LogUtils.LogDebug("CharactersManager", "Trying to initialize \"curCharactersItems\"" + 
			                                     "but required \"charactersItemsPresets\" list is null\n" + 
			                                     "Loading presets from file.");
			LoadPresets();
		}
		int nbPresets = CharactersManager.charactersItemsPresets.Count;
		// One CharactersItem per preset, in preset order.
		CharactersManager.curCharactersItems = new List<CharactersItem>(nbPresets);
		for (int idx = 0; idx < nbPresets; idx++)
		{
			CharactersManager.curCharactersItems.Add(new CharactersItem(CharactersManager.charactersItemsPresets[idx]));
		}
		return true;
	}

	public static void LoadCharactersPresets()
	{   
        // put presets from file
		TextAsset asset = Resources.Load(CHARACTERS_PRESETS_FILE, typeof(TextAsset)) as TextAsset;
		Stream stream = new MemoryStream(asset.bytes);
		BinaryFormatter bf = new BinaryFormatter();
		CharactersManager.charactersItemsPresets = bf.Deserialize(stream) as List<CharactersItemPresets>;
	}

    public static bool EvolCharacter(string identifiant)
    {
        bool result = false;

        for (int i = 0; i < curCharactersItems.Count; i++)
        {
            if (!string.IsNullOrEmpty(curCharactersItems[i].id))
            {
                if (curCharactersItems[i].id.Equals(identifiant))
                {
                    curCharactersItems[i].evolution++;

                    // Fires only on the 0 to 1 step, i.e. the first capture. Changes memory only;
                    // SaveCharacters persists it.
                    if (curCharactersItems[i].evolution == 1)
                        HandleOnTetrokCaptured(curCharactersItems[i].id);

                    result = true;

					break;
                }
            }
        }

        return result;
    }
	// Personal Feature - to put all character on 'EVOL' for publication
	public static void GetAllCharacters()
	{
		for (int i = 0; i < curCharactersItems.Count; i++)
		{
			curCharactersItems[i].evolution = 1;
		}
	}

    // For Evaluation Feature : downgrade an acharacter level via an id
    public static void DowngradeCharacterLevel(string id)
    {
        for (int i = 0 ; i < curCharactersItems.Count ; i ++)
        {
            if (curCharactersItems[i].id.Equals(id))
            {
                // Evolution never goes below zero.
                if (curCharactersItems[i].evolution > 0)
                {
                    curCharactersItems[i].evolution--;
                }
            }
        }
    }

    // Personal Feature - to remove all character on 'EVOL' for testing navigation screens
    public static void RemoveAllCharacters()
    {
        for (int i = 0; i < curCharactersItems.Count; i++)
        {
            curCharactersItems[i].evolution = 0;
        }
    }

    public static List<CharactersItem> OwnTetrok()
    {
        // Reloads from file only when the list is empty.
        if (curCharactersItems == null || curCharactersItems.Count == 0)
            LoadCharacters();

        List<CharactersItem> list = new List<CharactersItem>();

        for (int i = 0; i < curCharactersItems.Count; i++)
        {
            // Owned means evolution above zero.
            if (curCharactersItems[i].evolution > 0)
            {
                list.Add(curCharactersItems[i]);
            }
        }

        return list;
    }

    public static bool IsTetrokCaptured(string tetrokId)
    {
        bool isCaptured = false;
        List<CharactersItem> ownList = OwnTetrok();
        for (int i = 0; i < ownList.Count; i++)
        {
            if (tetrokId.Equals(ownList[i].id))
            {
                isCaptured = true;
                break;
            }
        }

        return isCaptured;
    }

	public static List<CharactersItem> OwnSavages()
	{
        // Reloads from file every call, replacing unsaved changes in memory.
        LoadCharacters();
        List<CharactersItem> list = new List<CharactersItem>();

		foreach(CharactersItem item in curCharactersItems)
		{
			if(item.category == "tetrok_sauvage" && item.isCapture == true)
			{
				list.Add(item);
			}
		}

		return list;
	}

    /*
     * lieu argument is sent by Capture scene (not clenear but...) 
     * the string is in the first level to go to capture scene to choose the right tetrok to battle with)
     * to send a valid information : in MapLevel - first_level_button Edit gameObject - OnClick() you can add another material
     * material exists in Materials folder
     */
    public static string IsThere(string lieu)
    {
        // Updates and saves, then returns id plus evolution of the first owned character at lieu,
        // e.g. "kryzelyf3". Returns an empty string if none is there.
        UpdateCharacters();
        List<CharactersItem> ownList = OwnTetrok();

        foreach (CharactersItem item in ownList)
        {
            if (item.CurrentPosition == lieu)
            {
                string evol = item.id + item.evolution;
                return evol;
            }
            
        }

        return String.Empty;
    }
}
