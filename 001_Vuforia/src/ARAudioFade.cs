/*
 * Fades the attached AudioSource from silence up to fadeTo over volumeFadeTime seconds each time
 * the object is enabled. It uses an iTween value tween that calls SetVolume by name on every
 * update.
 */
using UnityEngine;

public class ARAudioFade : MonoBehaviour 
{
	AudioSource mAudioSource;

	float mCurrentVolume = 0.0f;

	[SerializeField]
	float volumeFadeTime = 2.0f;

	[SerializeField]
	float fadeTo = 1.0f;

	void Awake()
	{
		iTween.Init(gameObject);
		mAudioSource = GetComponent<AudioSource>();
	}

	void OnEnable()
	{
		SetVolume(0.0f);
		StartVolumeTween(fadeTo);
	}

	void OnDisable()
	{
		iTween.Stop(gameObject);
	}

	void StartVolumeTween(float toValue)
	{
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", mCurrentVolume,
			"to", toValue,
			"time", volumeFadeTime,
			"onupdate", "SetVolume"));
	}

	void SetVolume(float volume)
	{
		// Stored so that a new tween starts from the last volume applied.
		mCurrentVolume = volume;
		
		if(mAudioSource)
		{
			mAudioSource.volume = volume;
		}
	}
}
