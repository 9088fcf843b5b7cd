/*
 * Represents a pickable scene object: it hands its item id (numeric or string) and quantity to the
 * collectible system, fades its sprites in with iTween, and hides or deactivates itself,
 * optionally fading its audio out first. Renderers and the audio source are cached in Awake, which
 * the other methods depend on.
 */
using UnityEngine;

public class PickableObject : MonoBehaviour 
{
	[Tooltip("Use this for Inventory objects (id is a long)")]
	public long itemId;
	[Tooltip("Use this for Tetroks (id is a string)")]
	public string stringId;
	public int itemQuantity = 1;
	public CollectibleItem collectibleRef;
	public float showFadeTime = 0.8F;
	public float volumeFadeTime = 1;

	private SpriteRenderer[] mRenderers;
	private float mDefaultAlpha;
	private float mCurrentVolume;
	private AudioSource mAudioSource;

	private void Awake()
	{
		// Passing true includes inactive children, so sprites that start hidden are still toggled
		// and faded.
		mRenderers = GetComponentsInChildren<SpriteRenderer>(true);

		for (int i = 0; i < mRenderers.Length; ++i)
		{
			iTween.Init(mRenderers[i].gameObject);
		}

		mAudioSource = GetComponent<AudioSource>();
	}

	private void OnDisable()
	{
		StopTweens();
	}

	public CollectibleItem.Params GetCollectibleParams()
	{
		return new CollectibleItem.Params(itemId, stringId, itemQuantity);
	}

	public CollectibleItem GetCollectibleReference()
	{
		return collectibleRef;
	}

	public void Hide()
	{
		StopTweens();
		SetSpriteAlpha(0F);
		SetRendererState(false);
	}

	public void ShowFade()
	{
		SetRendererState(true);

		// Each frame iTween calls SetSpriteAlpha by name, moving alpha from 0 to 1; with the 0.8 s
		// default, alpha is 0.5 at 0.4 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0F, "to", 1F, "time", showFadeTime,
			"onupdate", "SetSpriteAlpha"));
	}

	private void SetSpriteAlpha(float alpha)
	{
		for (int i = 0; i < mRenderers.Length; ++i)
		{
			// Skips renderers destroyed after Awake.
			if (mRenderers[i])
			{
				Color newColor = mRenderers[i].color;
				newColor.a = alpha;
				mRenderers[i].color = newColor;
			}
		}
	}

	private void SetRendererState(bool enabled)
	{
		for (int i = 0; i < mRenderers.Length; ++i)
		{
			if (mRenderers[i])
			{
				mRenderers[i].enabled = enabled;
			}
		}
	}

	public void DisableObject(bool fadeAudio)
	{
		// Without an AudioSource, or when no fade is requested, the object is deactivated at once.
		if (fadeAudio && mAudioSource != null)
		{
			mCurrentVolume = mAudioSource.volume;
			// Volume falls from its current level to zero, then Disable runs; from 0.6 over 1 s,
			// volume is 0.3 at 0.5 s.
			iTween.ValueTo(gameObject, iTween.Hash("from", mCurrentVolume, "to", 0F, "time", volumeFadeTime, 
				"onupdate", "SetVolume", "oncomplete", "Disable", "oncompletetarget", gameObject)); 
		}
		else
		{
			Disable();
		}
	}

	private void Disable()
	{
		gameObject.SetActive(false);
	}

	public long GetItemId()
	{
		return itemId;
	}

	public string GetStringId()
	{
		return stringId;
	}

	private void SetVolume(float volume)
	{
		mCurrentVolume = volume;
		mAudioSource.volume = volume;
	}

	private void StopTweens()
	{
		for (int i = 0; i < mRenderers.Length; ++i)
		{
			if (mRenderers[i])
			{
				iTween.Stop(mRenderers[i].gameObject);
			}
		}
	}
}
