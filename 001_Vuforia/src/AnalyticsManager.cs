/*
 * Measures how long the player stays in each level, and counts tracking gains, inventory additions
 * and tetrok captures, then reports them as a Unity Analytics custom event. Three static events
 * feed the counters while the component is enabled. Loading a level other than EMPTY starts the
 * clock. Loading EMPTY after that sends the event and resets the counters. Quitting the app sends
 * one more event for the level still in progress.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour {

	public static readonly string ANALYTICS_SCENE_PREFIX = "SCENE_";
	
	public static readonly string ANALYTICS_SCENE_TIME_SPENT = "time_spent";
	
	public static readonly string ANALYTICS_SCENE_AR_NB_TARGETS = "ar_targets_nb";
	public static readonly string ANALYTICS_SCENE_AR_NB_PICKED_OBJECTS = "ar_picked_objects_nb";
	public static readonly string ANALYTICS_SCENE_AR_NB_PICKED_TETROK = "ar_picked_tetrok_nb";

	/// <summary>
	/// EMPTY means no level is being timed; while it holds, neither OnLevelWasLoaded nor
	/// OnApplicationQuit sends anything.
	/// </summary>
	private LoadingManager.Level mCurrLevel = LoadingManager.Level.EMPTY;
	private float mStartTime;
	private int mNbTargets;
	private int mNbPickedObjects;
	private int mNbPickedTetroks;

	void OnEnable() {
		BookTrackableEventHandler.onTrackingChanged += HandleOnTrackingChanged;
		InventoryManager.onInventoryItemAdded += HandleonInventoryItemAdded;
		CharactersManager.onTetrokCaptured += HandleonTetrokCaptured;
	}

	void OnDisable() {
		BookTrackableEventHandler.onTrackingChanged -= HandleOnTrackingChanged;
		InventoryManager.onInventoryItemAdded -= HandleonInventoryItemAdded;
		CharactersManager.onTetrokCaptured -= HandleonTetrokCaptured;
	}

	/// <summary>
	/// Only gains of tracking are counted, so a target that is lost and found again counts twice.
	/// </summary>
	private void HandleOnTrackingChanged (bool tracked) {
		if (tracked) {
			mNbTargets++;
		}
	}

	private void HandleonInventoryItemAdded (InventoryItem item) {
		mNbPickedObjects++;
	}

	private void HandleonTetrokCaptured (string tetrokId) {
		mNbPickedTetroks++;
	}

	void OnLevelWasLoaded(int id) {
		LoadingManager.Level level = (LoadingManager.Level)id;
		// Scene indexes outside the enum are dropped here, before the cast value is used.
		if (!System.Enum.IsDefined (typeof(LoadingManager.Level), id)) {
			return;
		}
		// Loading a level restarts the timer but leaves the counters as they are; only ResetValues
		// clears them.
		if (level != LoadingManager.Level.EMPTY) {
			mStartTime = Time.realtimeSinceStartup;
			mCurrLevel = level;
		} else {
			if (mCurrLevel != LoadingManager.Level.EMPTY) {
				// Example: a level loaded at 12.4 s and EMPTY loaded at 95.9 s give 83.5 s, which
				// the int cast sends as 83.
				float spentTime = Time.realtimeSinceStartup - mStartTime;
				//Send the event to Analytics
				string evtId = ANALYTICS_SCENE_PREFIX + mCurrLevel.ToString();
				AnalyticsResult analyticsResult = Analytics.CustomEvent(evtId, new Dictionary<string, object>
				{
					{ ANALYTICS_SCENE_TIME_SPENT, (int)spentTime },
					{ ANALYTICS_SCENE_AR_NB_TARGETS, mNbTargets },
					{ ANALYTICS_SCENE_AR_NB_PICKED_OBJECTS, mNbPickedObjects },
					{ ANALYTICS_SCENE_AR_NB_PICKED_TETROK, mNbPickedTetroks }
				});
				switch (analyticsResult) {
				case AnalyticsResult.Ok:
					LogUtils.LogDebug("AnalyticsManager", "Success");
					break;
				case AnalyticsResult.AnalyticsDisabled:
					LogUtils.LogError("AnalyticsManager", "Error: Analytics disabled");
					break;
				default:
					LogUtils.LogError("AnalyticsManager", "Result: " + analyticsResult.ToString());
					break;
				}

				ResetValues ();
			}
		}
	}

	void OnApplicationQuit() {
		if (mCurrLevel != LoadingManager.Level.EMPTY) {
			float spentTime = Time.realtimeSinceStartup - mStartTime;
			//Send the event to Analytics
			string evtId = mCurrLevel.ToString();
			AnalyticsResult analyticsResult = Analytics.CustomEvent(evtId, new Dictionary<string, object>
			{
				{ ANALYTICS_SCENE_TIME_SPENT, spentTime },
				{ ANALYTICS_SCENE_AR_NB_TARGETS, mNbTargets },
				{ ANALYTICS_SCENE_AR_NB_PICKED_OBJECTS, mNbPickedObjects },
				{ ANALYTICS_SCENE_AR_NB_PICKED_TETROK, mNbPickedTetroks }
			});
			ResetValues ();
		}
	}

	/// <summary>
	/// This also restarts the timer, so time counted after a send starts from the reset.
	/// </summary>
	private void ResetValues(){
		mStartTime = Time.realtimeSinceStartup;
		mNbTargets = 0;
		mNbPickedObjects = 0;
		mNbPickedTetroks = 0;
	}
}
