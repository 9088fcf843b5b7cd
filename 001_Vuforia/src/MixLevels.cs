/*
 * Applies volume values to the mixer's exposed "sfxVol" and "musicVol" parameters and stores them
 * in PlayerPrefs under the same keys; Start reads them back into the two named sliders.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

//Mixage son et bruitage
public class MixLevels : MonoBehaviour {

    public AudioMixer masterMixer;

    public void SetSfxLvl(float sfxLvl) {
        masterMixer.SetFloat("sfxVol", sfxLvl);
        PlayerPrefs.SetFloat("sfxVol", sfxLvl);
    }

    public void SetMusicLvl(float musicLvl) {
        masterMixer.SetFloat("musicVol", musicLvl);
        PlayerPrefs.SetFloat("musicVol", musicLvl);

    }

    void Start () {

        float value = 0;
        // PlayerPrefs.GetFloat returns 0 for a key never saved, so a first launch sets the slider
        // to 0.
        value = PlayerPrefs.GetFloat("musicVol");
        GameObject.Find("Volume musique").GetComponent<Slider>().value = value;

        float value2 = 0;
        value2 = PlayerPrefs.GetFloat("sfxVol");
        GameObject.Find("Volume sfx").GetComponent<Slider>().value = value2;

    }
}
