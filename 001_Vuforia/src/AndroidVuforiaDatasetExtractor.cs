/*
 * On Android builds running from an OBB expansion file, copies the Vuforia dataset files out of
 * streaming assets into persistent storage. It then deletes outdated OBB files and announces that
 * the datasets are ready. Start reads the app's version code through the Android Java API,
 * compares it with the one last stored in PlayerPrefs, and passes both to the LoadVuforiaDatasets
 * coroutine. onVuforiaDatasetAvailable is raised only at the end of that coroutine, so on other
 * platforms, or without an OBB path, it never fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class AndroidVuforiaDatasetExtractor : MonoBehaviour {

	public delegate void OnVuforiaDatasetAvailableDelegate ();
	public static event OnVuforiaDatasetAvailableDelegate onVuforiaDatasetAvailable;

	private static readonly string PREF_BUNDLE_VERSION= "bundleVersionCode";
	private static readonly string DATASET_PATH_PREFIX = "/QCAR/db_tetrok_";
	private static readonly string EXP_FILE_EXT = ".obb";
	private static readonly string DAT_EXT = ".dat";
	private static readonly string XML_EXT = ".xml";

	/// <summary>
	/// Each tetrok dataset needs both its .dat and its .xml file; every path is appended to both
	/// the streaming-assets root and the persistent-data root.
	/// </summary>
	private static readonly string[] DATASET_PATHS = { 
		DATASET_PATH_PREFIX + "cyclopass" + DAT_EXT,
		DATASET_PATH_PREFIX + "cyclopass" + XML_EXT,
		DATASET_PATH_PREFIX + "narborok" + DAT_EXT,
		DATASET_PATH_PREFIX + "narborok" + XML_EXT,
		DATASET_PATH_PREFIX + "kryzelif" + DAT_EXT,
		DATASET_PATH_PREFIX + "kryzelif" + XML_EXT,
		DATASET_PATH_PREFIX + "covers" + DAT_EXT,
		DATASET_PATH_PREFIX + "covers" + XML_EXT
	};

	private string obb_package = null;

	void Start () {
		if (Application.platform != RuntimePlatform.Android) {
			gameObject.SetActive(false);
			return;
		}

		int bundleVersion = GetBundleVersionCode();
		// A default of -1 on first run makes any real version code count as newer, so every file
		// is copied.
		int currentVersion = PlayerPrefs.GetInt(PREF_BUNDLE_VERSION,-1);

		if (Application.dataPath.Contains (EXP_FILE_EXT)) {
			LogUtils.LogDebug("AndroidVuforiaDatasetExtractor", "Started cheking OBB files - Version: " + bundleVersion + " / Current version: " + currentVersion);
			StartCoroutine (LoadVuforiaDatasets (currentVersion, bundleVersion));
			// The new version is stored as soon as copying starts, so a later run with the same
			// version re-copies only files that are missing.
			PlayerPrefs.SetInt(PREF_BUNDLE_VERSION, bundleVersion);
		}
	}

	IEnumerator LoadVuforiaDatasets (int oldVersion, int newVersion) {
		for (int i = 0; i < DATASET_PATHS.Length; i++) {
			string datasetUri = Application.streamingAssetsPath + DATASET_PATHS[i];
			string targetPath = Application.persistentDataPath + DATASET_PATHS[i];

			// Example: stored 4 and current 5 copies all eight files; stored 5 and current 5
			// copies only files not yet on disk.
			if (newVersion > oldVersion || !File.Exists(targetPath)) {
				// Streaming assets inside the OBB are read through WWW, which is polled once per
				// frame until it is done.
				WWW extractorWWW = new WWW(datasetUri);
				while (!extractorWWW.isDone) {
					yield return null;
				}
	
				// A failed read is logged and that file is skipped; the loop goes on, and the
				// event is still raised at the end.
				if (!string.IsNullOrEmpty (extractorWWW.error)) {
					LogUtils.LogError("AndroidVuforiaDatasetExtractor", "Error extracting " + DATASET_PATHS[i] + "\n" + extractorWWW.error);

				} else {
					byte[] results = extractorWWW.bytes;
					LogUtils.LogDebug("AndroidVuforiaDatasetExtractor", "Extracting " + DATASET_PATHS[i] + " to Persistent Data directory.");

					//Ensure that the Directory exists.
					if (!Directory.Exists(Path.GetDirectoryName(targetPath))){
						Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
					}

					File.WriteAllBytes(targetPath, results);
				}
			}
		}

		//Delete all old OBB files
		string obbPath = GooglePlayDownloader.GetExpansionFilePath ();
		// The current version code is passed to both the MAIN and the PATCH cleanup.
		GooglePlayDownloader.DeleteOldOBBFiles(GooglePlayDownloader.OBBType.MAIN, obbPath, newVersion);
		GooglePlayDownloader.DeleteOldOBBFiles(GooglePlayDownloader.OBBType.PATCH, obbPath, newVersion);

		if (onVuforiaDatasetAvailable != null) {
			onVuforiaDatasetAvailable.Invoke();
		}
		yield return 0;
	}

	/// <summary>
	/// Goes from UnityPlayer.currentActivity to PackageManager.getPackageInfo with flags 0, and
	/// keeps the package name in obb_package along the way.
	/// </summary>
	int GetBundleVersionCode()
	{
		int versionCode = 0;
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			obb_package = activity.Call<string> ("getPackageName");
			AndroidJavaObject packInfo = activity.Call<AndroidJavaObject>("getPackageManager").Call<AndroidJavaObject>("getPackageInfo", obb_package, 0);
			versionCode = packInfo.Get<int>("versionCode");
		}
		return versionCode;
	}
}
