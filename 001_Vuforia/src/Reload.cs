/*
 * Makes the attached Button reload the configured level through LoadingManager; without a Button
 * it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Reload : MonoBehaviour {

	[SerializeField] private LoadingManager.Level level;


	// Use this for initialization
	void Start () {
		Button b = GetComponent<Button>();
		if (b != null)
			b.onClick.AddListener(() => { LoadingManager.Instance.LoadLevel(level, true);});
	}

}
