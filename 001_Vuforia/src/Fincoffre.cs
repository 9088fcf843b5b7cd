/*
 * On start, clears the chest Animator's cache flag, shows the Player sprite and copies the shared
 * current character. The MOUCHES object's animation, sound and sprite are turned on only if that
 * character's lastWashing was less than one day ago, and turned off otherwise.
 */
using UnityEngine;

public class Fincoffre : MonoBehaviour {

    public static CharactersItem CurrentCharacter;
	private System.DateTime now;
    private GameObject player;
    private GameObject mouches;

	// Use this for initialization
	void Start () {
        GetComponent<Animator>().SetBool("cache", false);
        player = GameObject.FindGameObjectWithTag("Player");
        mouches = GameObject.FindGameObjectWithTag("MOUCHES");
        CurrentCharacter = scene.CurrentCharacter;
        now = System.DateTime.Now;

        if (player != null)
        {
            player.GetComponent<Animator>().enabled = true;
            player.GetComponent<SpriteRenderer>().enabled = true;
        }

        // Example: a lastWashing at noon gives endSlapDate at noon the next day. Compare is
        // negative until then, so the MOUCHES effects play.
        System.DateTime endSlapDate = CurrentCharacter.lastWashing.AddDays(1);

        if (System.DateTime.Compare(now, endSlapDate) < 0)
        {
            mouches.GetComponent<Animator>().enabled = true;
            mouches.GetComponent<AudioSource>().enabled = true;
            mouches.GetComponent<SpriteRenderer>().enabled = true;
            mouches.GetComponent<AudioSource>().volume = 1;
        }else
        {
            mouches.GetComponent<Animator>().enabled = false;
            mouches.GetComponent<AudioSource>().enabled = false;
            mouches.GetComponent<SpriteRenderer>().enabled = false;
        }
	}
	
}
