using UnityEngine;
using UnityEngine.Audio;

//Class used for handling volume via start screen ui elements
public class VolumeControls : MonoBehaviour
{
    //declaring mixer variable for handling reference
    [Header ("Mixer")]
    public AudioMixer mixer;

    //Functions converting slider values to decibels on the audio mixer, per category.
    public void SetMainVol(float sliderValue)
    {
        // 20 * log10 maps the linear slider to decibels: 1 gives 0 dB, 0.5 about -6 dB, 0.1 gives
        // -20 dB.
        mixer.SetFloat("MainVolume", Mathf.Log10(sliderValue) * 20);
    }

    public void SetSfVol(float sliderValue)
    {
        mixer.SetFloat("SfVolume", Mathf.Log10(sliderValue) * 20);
    }

    public void SetMusicVol(float sliderValue)
    {
        mixer.SetFloat("MusicVolume", Mathf.Log10(sliderValue) * 20);
    }
}
