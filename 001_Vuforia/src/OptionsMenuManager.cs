/*
 * In Start, wires the serialized controls: the button deletes the inventory save, and the sliders
 * record music and effects volume in private fields. SavePlayersPrefs writes those fields under
 * the OPTS keys and flushes PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenuManager : MonoBehaviour
{
    [SerializeField]
    private Button deleteSaveButton;

    [SerializeField]
    private Slider musicVolumeSlider;

    [SerializeField]
    private Slider fxVolumeSlider;

    private float mMusicVolume;
    private float mFXVolume;

    public static string OPTS_MUSIC_VOL = "OPTS_MUSIC_VOL";
    public static string OPTS_FX_VOL = "OPTS_FX_VOL";

	// Use this for initialization
	void Awake () 
	{
	}

    /// <summary>
    /// All three serialized references must be assigned, or adding a listener throws.
    /// </summary>
    void Start()
    {
        //add the listeners on the different button
        deleteSaveButton.onClick.AddListener(() => InventoryManager.Instance.DeleteSave());
        musicVolumeSlider.onValueChanged.AddListener((float value) => SetMusicVolume(value));
        fxVolumeSlider.onValueChanged.AddListener((float value) => SetFXVolume(value));
    }

    private void SetMusicVolume(float value)
    {
        mMusicVolume = value;
        Debug.Log("Music: " + value);
    }

    private void SetFXVolume(float value)
    {
        mFXVolume = value;
        Debug.Log("FX: " + value);
    }

    private void SavePlayersPrefs()
    {
        // Stores the last slider value, or 0 if that slider never changed.
        PlayerPrefs.SetFloat(OPTS_MUSIC_VOL,mMusicVolume);
        PlayerPrefs.SetFloat(OPTS_FX_VOL, mFXVolume);

        PlayerPrefs.Save();
    }
}
