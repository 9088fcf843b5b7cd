using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the listed buttons non-interactable on Android until the dataset-available event arrives;
/// on other platforms they are enabled at once.
/// </summary>
public class ARBookSelectionEnabler : MonoBehaviour {

	/*
	 * This script is for enabling AR book selection buttons
	 * after Vuforia dataset has been extracted on Android
	 */ 

	[SerializeField] private Button[] buttons;

	void OnEnable () {

		if (Application.platform != RuntimePlatform.Android)
		{
			//Enable buttons by default for editor test
			EnableButtons (true);

			// Disabling the component runs OnDisable, which unsubscribes only on Android, so
			// nothing is left registered here.
			enabled = false;
		}
		else
		{
			//Disable buttons
			EnableButtons (false);

			//Start listening to Vuforia dataset extraction on Android
			AndroidVuforiaDatasetExtractor.onVuforiaDatasetAvailable += HandleonVuforiaDatasetAvailable;
		}
	}

	void OnDisable () {

		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidVuforiaDatasetExtractor.onVuforiaDatasetAvailable -= HandleonVuforiaDatasetAvailable;
		}
	}

	void HandleonVuforiaDatasetAvailable ()
	{
		//Allow book selection by the player
		EnableButtons (true);
	}

	/// <summary>
	/// Applies the same interactable state to every button; a null entry in the array throws.
	/// </summary>
	private void EnableButtons (bool enable)
	{
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].interactable = enable;
		}
	}
}
