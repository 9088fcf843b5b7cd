using UnityEngine;


/// <summary>
/// Save model for mobs prefs for its animation.
/// </summary>
public class MonsterAnimationPrefs : MonoBehaviour {
	
}
