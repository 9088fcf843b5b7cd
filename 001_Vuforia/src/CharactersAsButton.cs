/*
 * Lets a character entry act as a button. Clicking it loads the named character into the static
 * `SelectetdCharacter` and picks one of three paths. In the GROTTE level, a non-fight button opens
 * the ID menu. A fight button removes its entry, spawns the combat prefabs, swaps the music
 * volumes and fills the health bar for the character's evolution. Any other button marks the
 * character as on an excursion, saves it through `CharactersManager` and loads the PANORAMA level.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharactersAsButton : MonoBehaviour
{
    public bool combat;
    /// <summary>
    /// Static, so the last clicked character stays available to other code after this button is
    /// destroyed.
    /// </summary>
    public static CharactersItem SelectetdCharacter = new CharactersItem();
    /// <summary>
    /// Opponent passed into the spawned `combat` component when this is a fight button.
    /// </summary>
    public CharactersItem enemy = new CharactersItem();

    public void Click(string nom)
    {
        LoadingManager.Level currentLevel = LoadingManager.Instance.currentLevel;

        // This runs before any branch, so all three paths see the character that matches `nom`.
        SelectetdCharacter = CharactersManager.RecupCharacter(nom);

        // A fight button starts its fight in GROTTE too.
        if (currentLevel == LoadingManager.Level.GROTTE && !combat)
        {
            GameObject.Find("menu").GetComponent<SceneMenu>().OpenIDMenu(nom);
             
        }
        else if (combat)
        {
            // Removes the whole entry (the button's parent), so a fight can only be started once
            // from it.
            Destroy(this.transform.parent.gameObject);
            // The prefab path is built from the id and the evolution, for example id "x" at
            // evolution 2 gives "Charcters/combat/x-combat-level-2".
            GameObject personnageCombat = Instantiate(Resources.Load("Charcters/combat/" + SelectetdCharacter.id + "-combat-level-" + SelectetdCharacter.evolution, typeof(GameObject))) as GameObject;
            GameObject creaturecombat = Instantiate(Resources.Load("combat", typeof(GameObject))) as GameObject;
            creaturecombat.transform.SetParent(GameObject.Find("MainPanel").transform);
            creaturecombat.transform.localPosition = new Vector3(-268, -42, 0);
            creaturecombat.GetComponentInChildren<combat>().enemy = enemy;
            // Raises the fight music to full and mutes the pre-fight track.
            GameObject.Find("son-combat").GetComponent<AudioSource>().volume = 1;
            GameObject.Find("avant combat").GetComponent<AudioSource>().volume = 0;

            // Only evolutions 1 to 4 have a bar; for any other value no health bar is set. The
            // health value (0.5 for a new character) becomes the scrollbar size.
            if (SelectetdCharacter.evolution == 1)
            {
                GameObject.Find("Barre-de-sante-1").GetComponent<Scrollbar>().size = SelectetdCharacter.health;
            }
            else if (SelectetdCharacter.evolution == 2)
            {
                GameObject.Find("Barre-de-sante-2").GetComponent<Scrollbar>().size = SelectetdCharacter.health;
            }
            else if (SelectetdCharacter.evolution == 3)
            {
                GameObject.Find("Barre-de-sante-3").GetComponent<Scrollbar>().size = SelectetdCharacter.health;
            }
            else if (SelectetdCharacter.evolution == 4)
            {
                GameObject.Find("Barre-de-sante-4").GetComponent<Scrollbar>().size = SelectetdCharacter.health;
            }
        }
        else
        {
            // Going to the panorama view with the selectedCharacter.
            SelectetdCharacter.isExcurtion = true;
            SelectetdCharacter.lastExcurtion = System.DateTime.Now;
            // Stores the level the character left from, for example GROTTE gives "GROTTE_LEVEL".
            SelectetdCharacter.CurrentPosition = GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().currentLevel + "_LEVEL";

            // The character is saved before its entry is destroyed and the level changes, so the
            // excursion state persists.
            CharactersManager.SaveCharacter (SelectetdCharacter);

            // Destroy this character on the scrollview.
            Destroy(this.transform.parent.gameObject);

            // Load the PANORAMA.
            GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().LoadLevel(LoadingManager.Level.PANORAMA);
        }
    }
}
