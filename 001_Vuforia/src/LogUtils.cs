using UnityEngine;

/// <summary>
/// Writes debug and error messages to the Unity log, optionally prefixed by a tag.
/// </summary>
public static class LogUtils {

	public static void LogDebug (string msg) {
		Debug.Log (msg);
	}

	public static void LogDebug (string tag, string msg) {
		Debug.Log (tag + ": " + msg);
	}

	public static void LogError (string tag, string msg) {
		Debug.LogError (tag + ": " + msg);
	}
}
