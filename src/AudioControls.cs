using UnityEngine;

/// <summary>
/// UI click sounds for the menus. The slider sound is held back until the mouse is released.
/// </summary>
public class AudioControls : MonoBehaviour
{
    [Header("Audio Settings")]
    public AudioSource audioSource; // Source that the clips come from
    [Header("Sounds")]
    public AudioClip eraserSound; // sound when pressing eraser
    public AudioClip pencilSound; // Sound when pressing pencil
    public AudioClip sliderSound; // sound when editing the slider
    public AudioClip craftSound; // sound when leaving the inventory tab
    [Header("Data")]
    private bool audioChanged;

    public void Update()
    {
        // Plays a sound when the slider value is changed and the mouse is released
        if (Input.GetButtonUp("Fire1") && audioChanged == true)
        {
            audioSource.PlayOneShot(sliderSound);
            audioChanged = false;
        }
    }

    // Picks a sound to play based on the value it receives
    public void PlaySound(int sound)
    {
        // New sounds are ignored while the source is still playing, which stops rapid clicks from
        // overlapping.
        if (!audioSource.isPlaying)
        {
            // The int codes come from UI event bindings: 0 eraser, 1 pencil, 2 slider, 3 craft.
            switch (sound)
            {
                // Plays the eraser sound
                case 0:
                    audioSource.PlayOneShot(eraserSound);
                    break;
                // plays the pencil sound
                case 1:
                    audioSource.PlayOneShot(pencilSound);
                    break;
                // sets audioChanged to being changed to play the sound at the right time
                case 2:
                    audioChanged = true;
                    break;
                // Plays the craft menu sound
                case 3:
                    audioSource.PlayOneShot(craftSound);
                    break;
            } 
        }
    }
}
