/*
 * Picks this object's sprite at start: its name is looked up through CharactersManager, and a
 * non-empty result loads that sprite from Resources; for "kryzelyf3", a cocoon sprite replaces it
 * for twelve hours after a saved time.
 */
using System;
using UnityEngine;

public class CharactersPosition : MonoBehaviour
{
    [SerializeField]
	private SpriteRenderer mSpriteRenderer;

    DateTime cocon;
    bool     isCocon;

	// Use this for initialization
	void Start () {

		string result = CharactersManager.IsThere(name);

		if (!string.IsNullOrEmpty (result)) {

			if (mSpriteRenderer) {
				Sprite image = Resources.Load ("Charcters/" + result, typeof(Sprite)) as Sprite;
				mSpriteRenderer.sprite = image;
			}
		}

        string kryz1 = "kryzelyf3";
        if (kryz1.Equals(result))
        {
            if(PlayerPrefs.HasKey("KryzelyfCocon"))
            { 
                // Example: a stored time of 08:00 gives 20:00; at 15:00 Compare is negative, so
                // the cocoon sprite is shown.
                cocon = Convert.ToDateTime(PlayerPrefs.GetString("KryzelyfCocon")).AddHours(12);
            
                if (DateTime.Compare(DateTime.Now, cocon) < 0)
                    if (mSpriteRenderer)
                    {
                        Sprite image = Resources.Load("Charcters/kryzelyfCocon", typeof(Sprite)) as Sprite;
                        mSpriteRenderer.sprite = image;
                    }
            }
            
        }
    }
}
