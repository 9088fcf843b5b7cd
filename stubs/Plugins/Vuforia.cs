// Stand-in for the Vuforia AR engine (a camera tracking device): what the game's scripts use of it.
// Nothing is tracked here; the host sets a trackable's state, which its handlers are told of.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public abstract class VideoTextureRendererAbstractBehaviour : MonoBehaviour { }

	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged (TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	/// <summary>A tracked image (a book's page): its status and the handlers told when it changes.</summary>
	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { UNKNOWN, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

		private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

		public Status CurrentStatus { get; private set; } = Status.NOT_FOUND;

		public void RegisterTrackableEventHandler (ITrackableEventHandler handler)
		{
			handlers.Add(handler);
		}

		/// <summary>Host: the camera finds or loses the image.</summary>
		public void SetStatus (Status status)
		{
			Status previous = CurrentStatus;
			CurrentStatus = status;
			foreach (ITrackableEventHandler handler in handlers.ToArray()) handler.OnTrackableStateChanged(previous, status);
		}
	}
}
