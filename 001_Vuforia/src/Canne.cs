/*
 * Limits rod casts to five per window kept in PlayerPrefs, and casts only while the Animator is in
 * state attente0; OnMouseUp clears lancer again.
 */
using UnityEngine;
using System;

public class Canne : MonoBehaviour {
	private int nbLancer;
	private DateTime lastLancer;
	private DateTime now;
  

	void OnMouseDown()
	{

		if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("attente0"))
		{ nbLancer = PlayerPrefs.GetInt ("LacNbLancer");

			if (PlayerPrefs.HasKey("LacHeure")) {
				lastLancer = Convert.ToDateTime(PlayerPrefs.GetString("LacHeure")).AddHours(1);
			} else {
				lastLancer = DateTime.MinValue;
			}
			now = DateTime.Now;
			if(DateTime.Compare(now, lastLancer) > 0) {
				nbLancer = 0;
			}

			// Each cast saves the current time, so the hour counts from the latest cast; once it
			// passes, the count resets to zero.
			if(nbLancer < 5 || DateTime.Compare(now, lastLancer) > 0) {
				GetComponent<Animator>().SetBool ("lancer",true);
				nbLancer++;
				PlayerPrefs.SetInt("LacNbLancer", nbLancer);
				PlayerPrefs.SetString("LacHeure", now.ToString());
				}
			else {
				if(GameObject.Find ("TextMessage(Clone)") == null) {
					TimeSpan ts = lastLancer - now;	
					TextesManager.AfficheTexte(TextesManager.LoadTexte("lac005").Replace("[time]",ts.Minutes.ToString()));
				}
			}
	}
	}

	void OnMouseUp()
	{
		GetComponent<Animator>().SetBool ("lancer",false);
	}
	
}
