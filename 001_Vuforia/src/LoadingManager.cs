using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Loads levels behind the loading screen: EMPTY first, then the level itself, with the progress
/// shown while it loads. Kept across scenes on the object "_LoadingManager".
/// </summary>
public class LoadingManager : MonoBehaviour {

	// Values are the scenes' build indices.
	public enum Level {
		MENU = 0, PANORAMA = 1, GROTTE = 2, ARBRE = 3, CHEMIN = 4, ILE = 5, JARDIN = 6, PUITS = 7, LAC = 8,
		BEDROOM0, BEDROOM1, BEDROOM2, BEDROOM3, BEDROOM4,
		FOREST0, FOREST1, FOREST2, FOREST3, FOREST4,
		CHAMP0, CHAMP1, CHAMP2, CHAMP3, CHAMP4,
		CHAMPCOCON, EMPTY
	}

	[SerializeField] private LoadingScreen loadingScreen;
	[SerializeField] private float fadeTime = 0.5f;

	public Level currentLevel;
	private bool mIsLoading;

	private static LoadingManager instance;
	public static LoadingManager Instance {
		get {
			if (instance == null) {
				instance = new GameObject ("_LoadingManager").AddComponent<LoadingManager> ();
			}
			return instance;
		}
	}

	void Awake () {
		if (instance != null && instance != this) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		currentLevel = (Level)SceneManager.GetActiveScene ().buildIndex;
		if (loadingScreen == null) {
			loadingScreen = GetComponentInChildren<LoadingScreen> (true);
		}
	}

	public void LoadLevel (int level) {
		LoadLevel ((Level)level);
	}

	// The current level loads again only when reload is asked for.
	public void LoadLevel (Level level, bool reload = false) {
		if (mIsLoading || (level == currentLevel && !reload)) {
			return;
		}
		StartCoroutine (LoadLevelAsync (level));
	}

	private IEnumerator LoadLevelAsync (Level level) {
		mIsLoading = true;
		currentLevel = level;

		if (loadingScreen) {
			loadingScreen.gameObject.SetActive (true);
			loadingScreen.SetupLoadingScreen (false);
			loadingScreen.Show (fadeTime);
			yield return new WaitForSeconds (fadeTime);
		}

		// EMPTY frees the previous level before the next one loads.
		SceneManager.LoadScene ((int)Level.EMPTY);
		yield return null;

		AsyncOperation operation = SceneManager.LoadSceneAsync ((int)level);
		while (!operation.isDone) {
			if (loadingScreen) {
				loadingScreen.SetProgress (operation.progress, true);
			}
			yield return null;
		}

		if (loadingScreen) {
			loadingScreen.SetProgress (1f, false);
			loadingScreen.Hide (fadeTime);
		}
		mIsLoading = false;
	}
}
