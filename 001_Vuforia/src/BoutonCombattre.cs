/*
 * A MonoBehaviour whose public Click method has an empty body.
 */
using UnityEngine;

public class BoutonCombattre : MonoBehaviour {

	public void Click () {
	}
}
