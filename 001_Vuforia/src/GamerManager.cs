/*
 * Keeps one GamerManager alive across scene loads and has static helpers that read and add to the
 * "Score" value in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;


[Serializable]
public class GamerItem
{
  
}

public class GamerManager : MonoBehaviour
{
    private static GamerManager instance;

    void Awake ()
    {
        // The first instance survives scene loads, and any later copy destroys itself.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static float GetScore(){
		return PlayerPrefs.GetFloat ("Score");
	}

	public static void SetScore( float level, int evolution)
	{
		float score = PlayerPrefs.GetFloat ("Score");
		int nbSeed = 0;
		int nbFlower = 0;
		int nbMushroom = 0;

		// Example: a stored 40 with level 5 gives 45, shown as "Points : 45" in the object named
		// "Score2" when evolution is 2.
		score += level;

		// display the score
		GameObject.Find ("Score" + evolution).GetComponent<Text> ().text = "Points : " + score.ToString ();

		// get the items from the IventoryLoader
		Dictionary <long, InventoryItem> curInventoryItems = InventoryManager.Instance.GetItems ();

		// if all the items are found: + 100 points
		if (nbSeed == 3) {
			score += 100f;
		}
		if (nbFlower == 3) {
			score += 100f;
		}
		if (nbMushroom == 3) {
			score += 100f;
		}

		PlayerPrefs.SetFloat ("Score", score);
	}
}
