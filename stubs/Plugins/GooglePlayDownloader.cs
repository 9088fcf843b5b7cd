// Replacement of the Google Play expansion-file (OBB) downloader plug-in (outside code, Android
// only), written from the game's calls. Expansion files are plain files in a folder; the store is
// not reached, so FetchOBB only records the request. Not the plug-in's code.
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
	public enum OBBType { MAIN, PATCH }

	/// <summary>Where the device keeps expansion files: "obb" in the persistent folder.</summary>
	public static string expansionFolder;

	public static bool fetchRequested;

	public static bool RunningOnAndroid ()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath ()
	{
		if (!RunningOnAndroid()) return null;
		return expansionFolder ?? Path.Combine(Application.persistentDataPath, "obb");
	}

	/// <summary>The newest "main.N.*.obb" or "patch.N.*.obb" file in the folder, or null.</summary>
	public static string GetOBBPath (OBBType type, string expansionFilePath)
	{
		return Files(type, expansionFilePath).OrderByDescending(Version).FirstOrDefault();
	}

	public static void DeleteOldOBBFiles (OBBType type, string expansionFilePath, int currentVersion)
	{
		foreach (string file in Files(type, expansionFilePath).Where(f => Version(f) < currentVersion)) File.Delete(file);
	}

	public static void FetchOBB ()
	{
		fetchRequested = true;
	}

	private static string[] Files (OBBType type, string folder)
	{
		if (folder == null || !Directory.Exists(folder)) return new string[0];
		return Directory.GetFiles(folder, type.ToString().ToLowerInvariant() + ".*.obb");
	}

	private static int Version (string file)
	{
		string[] parts = Path.GetFileName(file).Split('.');
		return parts.Length > 1 && int.TryParse(parts[1], out int v) ? v : 0;
	}
}
