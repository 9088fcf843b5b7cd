/*
 * Sets up the three character habitats when the scene starts. For cyclopass, kryzelyf and narborok
 * in turn, it loads the record from CharactersManager, hides every numbered variant of that
 * habitat except the one matching the character's evolution, and keeps the shown one in a field.
 * At evolution 3, kryzelyf may show a cocoon variant instead, for about a minute, timed through a
 * PlayerPrefs stamp. After all three variants are chosen, each character flagged as on excursion
 * gets its habitat's child sprite swapped for a shared picture, so that last step depends on the
 * fields the earlier switches set.
 */
using UnityEngine;
using System;

public class loadEvol : MonoBehaviour
{

    static LoadingManager.Level currLevel;
    /// <summary>
    /// Set only in the kryzelyf evolution-3 branch and false by default, so the cocoon variant
    /// appears only when both the level check and the time check below pass.
    /// </summary>
    bool isCocon;
    /// <summary>
    /// Public statics that hold the records last loaded by Start. The empty items they start with
    /// are replaced as soon as Start runs.
    /// </summary>
    public static CharactersItem Cyclopass = new CharactersItem();
    public static CharactersItem Kryzelyf = new CharactersItem();
    public static CharactersItem Narborok = new CharactersItem();

    /// <summary>
    /// Deadline until which the kryzelyf cocoon is shown: the stored stamp plus one minute.
    /// </summary>
    System.DateTime cocon;
    /// <summary>
    /// Captured when the component is created, not when Start runs, and used as the current time in
    /// the cocoon check.
    /// </summary>
    System.DateTime now = System.DateTime.Now;
    /// <summary>
    /// Habitat objects left active by the switches. Each stays null when its character's evolution
    /// is outside 0 to 4, because the default cases hide nothing and assign nothing.
    /// </summary>
    GameObject bedroom;
    GameObject champ;
    GameObject forest;

    /// <summary>
    /// Runs once before the first frame. GameObject.Find returns only active objects, so every
    /// variant must still be active in the scene when this runs. Each case hides the other variants
    /// before it looks up the one it keeps.
    /// </summary>
    void Start()
    {
        // Compared against the excursion flags in the last three switches, where the guarded cases
        // match only true.
        bool yes = true;

        // Each character is fetched by its id, and its evolution (0 to 4) picks which habitat
        // variant stays active.
        Cyclopass = CharactersManager.RecupCharacter("cyclopass");

        // Each case hides the four other bedroom variants and keeps the matching one. For example,
        // evolution 2 hides 0, 1, 3 and 4 and stores BEDROOM_LEVEL_2.
        switch (Cyclopass.evolution) {
            case 0:
                GameObject.Find("BEDROOM_LEVEL_1").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_2").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_3").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_4").SetActive(false);
                bedroom = GameObject.Find("BEDROOM_LEVEL_0");
                break;
            case 1:
                GameObject.Find("BEDROOM_LEVEL_0").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_2").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_3").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_4").SetActive(false);
                bedroom = GameObject.Find("BEDROOM_LEVEL_1");
                break;
            case 2:
                GameObject.Find("BEDROOM_LEVEL_0").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_1").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_3").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_4").SetActive(false);
                bedroom = GameObject.Find("BEDROOM_LEVEL_2");
                break;
            case 3:
                GameObject.Find("BEDROOM_LEVEL_0").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_1").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_2").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_4").SetActive(false);
                bedroom = GameObject.Find("BEDROOM_LEVEL_3");
                break;
            case 4:
                GameObject.Find("BEDROOM_LEVEL_0").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_1").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_2").SetActive(false);
                GameObject.Find("BEDROOM_LEVEL_3").SetActive(false);
                bedroom = GameObject.Find("BEDROOM_LEVEL_4");
                break;
            default:
                break;
		}

		// The field habitat has an extra cocoon variant, so every case here hides five objects
		// instead of four.
		Kryzelyf = CharactersManager.RecupCharacter("kryzelyf");

        switch (Kryzelyf.evolution)
        {
            case 0:
                GameObject.Find("CHAMP_LEVEL_1").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_2").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_3").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_4").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_COCON").SetActive(false);
                champ = GameObject.Find("CHAMP_LEVEL_0");
                break;
            case 1:
                GameObject.Find("CHAMP_LEVEL_0").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_2").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_3").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_4").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_COCON").SetActive(false);
                champ = GameObject.Find("CHAMP_LEVEL_1");
                break;
            case 2:
                GameObject.Find("CHAMP_LEVEL_0").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_1").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_3").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_4").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_COCON").SetActive(false);
                champ = GameObject.Find("CHAMP_LEVEL_2");
                break;
            case 3:
                // The cocoon applies only above level 450. At 450 or below, isCocon stays false
                // and CHAMP_LEVEL_3 is shown directly.
                if (Kryzelyf.level > 450) {
                    // The stamp records the first load that reached this branch. It is not removed
                    // here, so later loads keep measuring from that same moment.
                    if (PlayerPrefs.HasKey("KryzelyfCocon"))
                    {
                        cocon = Convert.ToDateTime(PlayerPrefs.GetString("KryzelyfCocon")).AddMinutes(1);
                    }
                    else
                    {
                        // On the first pass the deadline is one minute from now and the current
                        // time is saved, so the cocoon shows right away.
                        cocon = System.DateTime.Now.AddMinutes(1);
                        PlayerPrefs.SetString("KryzelyfCocon", System.DateTime.Now.ToString());
                    }
                        
    
                    // Example: a load 30 seconds after the stamp is before the deadline, so the
                    // cocoon shows. A load 90 seconds after it falls through to CHAMP_LEVEL_3.
                    if (System.DateTime.Compare(now, cocon) < 0)
                    {
                        isCocon = true;
                    }
                }

                // Both outcomes hide every other variant, including whichever of COCON and LEVEL_3
                // was not chosen, so only the chosen one of the six stays active.
                if (isCocon) {
                    GameObject.Find("CHAMP_LEVEL_0").SetActive(false);
                    GameObject.Find("CHAMP_LEVEL_1").SetActive(false);
                    GameObject.Find("CHAMP_LEVEL_2").SetActive(false);
                    GameObject.Find("CHAMP_LEVEL_3").SetActive(false);
                    GameObject.Find("CHAMP_LEVEL_4").SetActive(false);
                    champ = GameObject.Find("CHAMP_LEVEL_COCON");
                } else {
                    GameObject.Find("CHAMP_LEVEL_0").SetActive(false);
                    GameObject.Find("CHAMP_LEVEL_1").SetActive(false);
                    GameObject.Find("CHAMP_LEVEL_2").SetActive(false);
                    GameObject.Find("CHAMP_LEVEL_4").SetActive(false);
                    GameObject.Find("CHAMP_LEVEL_COCON").SetActive(false);
                    champ = GameObject.Find("CHAMP_LEVEL_3");
                }
                break;
            case 4:
                GameObject.Find("CHAMP_LEVEL_0").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_1").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_2").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_3").SetActive(false);
                GameObject.Find("CHAMP_LEVEL_COCON").SetActive(false);
                champ = GameObject.Find("CHAMP_LEVEL_4");
                break;
            default:
                break;
        }



		// Narborok follows the same five-variant pattern as the bedroom, using the FOREST objects.
		Narborok = CharactersManager.RecupCharacter("narborok");

        switch (Narborok.evolution) {
            case 0:
                GameObject.Find("FOREST_LEVEL_1").SetActive(false);
                GameObject.Find("FOREST_LEVEL_2").SetActive(false);
                GameObject.Find("FOREST_LEVEL_3").SetActive(false);
                GameObject.Find("FOREST_LEVEL_4").SetActive(false);
                forest = GameObject.Find("FOREST_LEVEL_0");
                break;
            case 1:
                GameObject.Find("FOREST_LEVEL_0").SetActive(false);
                GameObject.Find("FOREST_LEVEL_2").SetActive(false);
                GameObject.Find("FOREST_LEVEL_3").SetActive(false);
                GameObject.Find("FOREST_LEVEL_4").SetActive(false);
                forest = GameObject.Find("FOREST_LEVEL_1");
                break;
            case 2:
                GameObject.Find("FOREST_LEVEL_0").SetActive(false);
                GameObject.Find("FOREST_LEVEL_1").SetActive(false);
                GameObject.Find("FOREST_LEVEL_3").SetActive(false);
                GameObject.Find("FOREST_LEVEL_4").SetActive(false);
                forest = GameObject.Find("FOREST_LEVEL_2");
                break;
            case 3:
                GameObject.Find("FOREST_LEVEL_0").SetActive(false);
                GameObject.Find("FOREST_LEVEL_1").SetActive(false);
                GameObject.Find("FOREST_LEVEL_2").SetActive(false);
                GameObject.Find("FOREST_LEVEL_4").SetActive(false);
                forest = GameObject.Find("FOREST_LEVEL_3");
                break;
            case 4:
                GameObject.Find("FOREST_LEVEL_0").SetActive(false);
                GameObject.Find("FOREST_LEVEL_1").SetActive(false);
                GameObject.Find("FOREST_LEVEL_2").SetActive(false);
                GameObject.Find("FOREST_LEVEL_3").SetActive(false);
                forest = GameObject.Find("FOREST_LEVEL_4");
                break;
            default:
                break;
        }

        // Runs after all three switches, because the excursion picture goes onto the habitat
        // object they stored.
        switch (Cyclopass.isExcurtion) {
            case false:
                break;
            // A guarded pattern compared with yes, so this branch is taken when the flag is true.
            case var value when value == yes:
                {
                    Sprite results;
                    // Loaded from a Resources folder. The same picture marks every habitat whose
                    // character is on excursion.
                    results = Resources.Load<Sprite>("Charcters/picto_niveau");

                    //bedroom
                    bedroom.GetComponentInChildren<SpriteRenderer>().sprite = results;
                    break;
                }
        }

        switch (Kryzelyf.isExcurtion) {
            case false:
                break;
            case var value when value == yes:
                {
                    Sprite results;
                    results = Resources.Load<Sprite>("Charcters/picto_niveau");

                    // GetComponentInChildren returns the first SpriteRenderer on the variant or
                    // its children, so only that one renderer gets the picture.
                    champ.GetComponentInChildren<SpriteRenderer>().sprite = results;
                    break;
                }
        }

        switch (Narborok.isExcurtion) {
            case false:
                break;
            case var value when value == yes:
                {
                    Sprite results;
                    results = Resources.Load<Sprite>("Charcters/picto_niveau");

                    forest.GetComponentInChildren<SpriteRenderer>().sprite = results;
                    break;
                }
        }
        
    }
}
