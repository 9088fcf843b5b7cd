using UnityEngine;
using Vuforia;

/// <summary>
/// On a book's trackable: shows the book's PickableObjects while the book is seen, hides them
/// when it is lost (nothing of the book can then be tapped), and raises onTrackingChanged each time.
/// </summary>
public class BookTrackableEventHandler : MonoBehaviour, ITrackableEventHandler {

	public delegate void OnTrackingChangedDelegate (bool tracked);
	public static event OnTrackingChangedDelegate onTrackingChanged;

	private TrackableBehaviour mTrackableBehaviour;
	private bool mTracked;

	void Start () {
		mTrackableBehaviour = GetComponent<TrackableBehaviour> ();
		if (mTrackableBehaviour) {
			mTrackableBehaviour.RegisterTrackableEventHandler (this);
		}
		SetObjectsShown (false);
	}

	public void OnTrackableStateChanged (TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus) {
		bool tracked = newStatus == TrackableBehaviour.Status.DETECTED
			|| newStatus == TrackableBehaviour.Status.TRACKED
			|| newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED;

		if (tracked == mTracked) {
			return;
		}
		mTracked = tracked;
		SetObjectsShown (tracked);

		if (onTrackingChanged != null) {
			onTrackingChanged (tracked);
		}
	}

	private void SetObjectsShown (bool shown) {
		foreach (Collider collider in GetComponentsInChildren<Collider> (true)) {
			collider.enabled = shown;
		}
		foreach (PickableObject pickable in GetComponentsInChildren<PickableObject> (true)) {
			if (shown) {
				pickable.ShowFade ();
			} else {
				pickable.Hide ();
			}
		}
	}
}
