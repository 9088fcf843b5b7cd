/*
 * Handles taps on the radio. When the player is visible and not washing, each accepted tap toggles
 * a dance, swapping the scene music for the radio sound and back. Accepted taps are rationed per
 * decor through PlayerPrefs: a stamp of the last play and a counter allow six plays, then block
 * the radio until an hour after the latest play. The first two dance starts in a level also show a
 * hint text. The player Animator bool "lave", set by the soap while washing, blocks dancing here,
 * and the "danse" bool set here blocks washing there.
 */
using UnityEngine;
using System;
public class radio : MonoBehaviour {

    /// <summary>
    /// Tracks whether the dance is on, so the next accepted tap does the opposite.
    /// </summary>
    bool clicked = false;
    GameObject player;
    Animator anim;
    GameObject musique;
    GameObject SonRadio;
    GameObject SonRadio1;
    GameObject decors;
    DateTime radioTime;
    DateTime now;
    /// <summary>
    /// Number of plays in the current window, read back from PlayerPrefs.
    /// </summary>
    int radioNb;

    bool clickable;



    /// <summary>
    /// Caches the audio objects and the decor by name and tag. click depends on these fields.
    /// </summary>
    public void Start()
    {
        musique = GameObject.Find("musique");
        SonRadio = GameObject.Find("Son_Radio");
        SonRadio1 = GameObject.Find("Son_Radio_1");
        decors = GameObject.FindGameObjectWithTag("decors");
    }

    /// <summary>
    /// Looks up the current character and the player on every call, since either can change between
    /// taps.
    /// </summary>
    public void click()
    {
        CharactersItem currentCharacter = scene.CurrentCharacter;
        Debug.Log(currentCharacter.id);

        // Narborok past evolution 2 uses the second radio sound. The field is overwritten, so the
        // swap also holds for later taps by other characters.
        if (currentCharacter.id == "narborok" && currentCharacter.evolution > 2)
        {
            SonRadio = SonRadio1;
        }

        player = GameObject.FindGameObjectWithTag("Player");

        if (player.GetComponent<SpriteRenderer>().enabled)
        {
            now = System.DateTime.Now;
            clickable = false;

            // Keys are built from the decor object's string form, so each decor keeps its own
            // timer and counter.
            if (PlayerPrefs.HasKey("radioTime"+decors))
            {
                // radioTime becomes one hour after the last recorded play. On the very first use
                // it is long past, so the first check below allows the play.
                radioTime = Convert.ToDateTime(PlayerPrefs.GetString("radioTime"+decors)).AddHours(1);
            }
            else {
                radioTime = System.DateTime.MinValue;
                PlayerPrefs.SetString("radioTime" + decors, System.DateTime.Now.ToString());
            }

            // Once the hour has passed, or on first use with MinValue, a fresh window starts with
            // the count at 1.
            if (System.DateTime.Compare(now, radioTime) > 0)
            {
                clickable = true;
                PlayerPrefs.SetInt("radioNb" + decors, 1);
                PlayerPrefs.SetString("radioTime" + decors, System.DateTime.Now.ToString());
            }

            radioNb = PlayerPrefs.GetInt("radioNb" + decors);
            // Within the hour, a tap is accepted while the count is below 6; it adds one and
            // restamps, so the hour runs from the latest play. Trace: the count goes from 1 to 6
            // over six taps, and a seventh tap within the hour is refused.
            if (System.DateTime.Compare(now, radioTime) < 0 && radioNb < 6)
            {
                clickable = true;
                PlayerPrefs.SetInt("radioNb" + decors, radioNb+1);
                PlayerPrefs.SetString("radioTime" + decors, System.DateTime.Now.ToString());
            }


        
            // Starting and stopping the dance each use one of the six plays.
            if(clickable)
            {
                anim = player.GetComponent<Animator>();
                // No dance toggling while the wash animation runs.
                if (!anim.GetBool("lave"))
                {
                    if (!clicked)
                    {
                        anim.SetBool("danse", true);
                        musique.GetComponent<AudioSource>().volume = (0f);
                        SonRadio.GetComponent<AudioSource>().volume = (1f);
                        clicked = true;
                        texte();
                    }
                    else if (clicked)
                    {
                        anim.SetBool("danse", false);
                        musique.GetComponent<AudioSource>().volume = (1f);
                        SonRadio.GetComponent<AudioSource>().volume = (0f);
                        // Stopping the dance calls scene.changementHFM with the same arguments the
                        // wash uses when it ends.
                        scene.changementHFM(0f, 0f, 10f, 0f);
                        clicked = false;
                    }
                }
            }
            else if (GameObject.Find("TextMessage(Clone)") == null)
            {
                // Time left until the hour is up. Only the Minutes component is shown, so a last
                // play 20 minutes and 10 seconds ago gives 39min.
                TimeSpan dateDiff = (radioTime - now);
                TextesManager.Instance.AfficheTexte2("Tu pourras à nouveau écouter la radio dans " + dateDiff.Minutes + "min.");
            }
        }
    }

    /// <summary>
    /// Shows the radio hint on the first two dance starts per level. The counter key joins the
    /// current level name with "radio", and PlayerPrefs.GetInt yields 0 for a missing key. Counts 0
    /// and 1 show the text and add one; from 2 on, nothing is shown.
    /// </summary>
    private void texte()

    {
        int numeroTroph;
        string trophKey = GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().currentLevel.ToString() + "radio";
        numeroTroph = PlayerPrefs.GetInt(trophKey);

        int total = 0;

        if (numeroTroph < 2)
        {
            TextesManager.Instance.AfficheTexte2(TextesManager.LoadTexte("bedroom007"));
            total = numeroTroph + 1;
            PlayerPrefs.SetInt(trophKey, total);
        }
    }
}
