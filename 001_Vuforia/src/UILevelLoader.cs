/*
 * Makes this object's Button load the configured level when clicked. With autoDisable set, the
 * object deactivates itself in Awake when that level is already the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelLoader : MonoBehaviour {

	[SerializeField] private LoadingManager.Level level;
	
	[SerializeField] private bool autoDisable;

	void Awake () {
		
		if (autoDisable) {
			LoadingManager.Level currentLevel = LoadingManager.Instance.currentLevel;
			
			if (currentLevel == level) {
				gameObject.SetActive (false);
			}
		}
	}

	void Start () {
		
		Button btn = GetComponent<Button> ();
		
		if (btn != null) {
			
			btn.onClick.AddListener (
				() => { 
					LoadingManager.Instance.LoadLevel (level);
				}
			);
		}		
	}
}
