/*
 * Runs a wash when the soap is clicked. If the player is visible and not dancing, it turns on the
 * foam's animation, sound and sprite, sets the player's "lave" flag, and starts a five-second
 * timer that hides the foam again and clears the flag. The first wash to find the flies object
 * active deactivates it when it ends and calls scene.changementHFM. "lave" is what the radio
 * checks before letting the player dance, just as this code checks "danse". Each wash also calls
 * scene.changementLavage and may show a hint text.
 */
using UnityEngine;
using System.Collections;


public class savon : MonoBehaviour {

    GameObject mousse;
    GameObject mouches;
    GameObject player;

    // Use this for initialization
    void Start () {
        mousse = new GameObject();
        mouches = new GameObject();
        player = new GameObject();
        mousse = GameObject.FindGameObjectWithTag("MOUSSE2");
        mouches = GameObject.FindGameObjectWithTag("MOUCHES");
        player = GameObject.FindGameObjectWithTag("Player");
    }
	


    /// <summary>
    /// Unity calls this on a click on the soap's collider. The foam, flies and player are looked up
    /// again on each click.
    /// </summary>
    public void OnMouseDown()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if (player.GetComponent<SpriteRenderer>().enabled)
        {
            Animator anim = player.GetComponent<Animator>();
            if (!anim.GetBool("danse")) {

                mousse = GameObject.FindGameObjectWithTag("MOUSSE2");
                // FindGameObjectWithTag returns only active objects, so once a wash has hidden the
                // flies this becomes null and later washes skip that step.
                mouches = GameObject.FindGameObjectWithTag("MOUCHES");
                player =GameObject.FindGameObjectWithTag("Player");
            
                    mousse.GetComponent<Animator>().enabled = true;
                    mousse.GetComponent<AudioSource>().enabled = true;
                    mousse.GetComponent<SpriteRenderer>().enabled = true;
            

                    // Full alpha undoes the transparent colour set when the previous wash ended.
                    mousse.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
                    mousse.GetComponent<AudioSource>().volume = (1);
                    player.GetComponent<Animator>().SetBool("lave", true);
                // A wash still running stops, so the new one lasts its five seconds and the
                // reward is given once.
                StopAllCoroutines();
                StartCoroutine(finLave());

                scene.changementLavage();
                texte();
            }
        }
    }



    /// <summary>
    /// The dance check runs once, before the wait. After five seconds, the foam is made
    /// transparent, silenced and disabled, and "lave" is cleared so the radio responds again.
    /// </summary>
    IEnumerator finLave()
    {
        if (player.GetComponent<SpriteRenderer>().enabled)
        {

            Animator anim = player.GetComponent<Animator>();
            if (!anim.GetBool("danse"))
            {
                    yield return new WaitForSeconds(5);
                 mousse.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);

                    mousse.GetComponent<AudioSource>().volume = (0);

                    mousse.GetComponent<Animator>().enabled = false;
                    mousse.GetComponent<AudioSource>().enabled = false;
                    mousse.GetComponent<SpriteRenderer>().enabled =false;
                    player.GetComponent<Animator>().SetBool("lave", false);
                if (mouches != null)
                {
                    mouches.SetActive(false);
                    scene.changementHFM(0f, 0f, 10f, 0f);
                }
            }
        }

    }



        

    /// <summary>
    /// The same two-time hint as the radio, counted under the current level name plus "savon" and
    /// showing text bedroom006.
    /// </summary>
    private void texte()
    
    {
        int numeroTroph;
        string trophKey = GameObject.Find("_LoadingManager").GetComponent<LoadingManager>().currentLevel.ToString() + "savon";
        numeroTroph = PlayerPrefs.GetInt(trophKey);

        int total = 0;

        if (numeroTroph < 2)
        {
            TextesManager.Instance.AfficheTexte2(TextesManager.LoadTexte("bedroom006"));
            total = numeroTroph + 1;
            PlayerPrefs.SetInt(trophKey, total);
        }
    }
}
