/*
 * Pauses the game and disables the player controller, game menu and HUD while tutorial screens are
 * shown one at a time. Each new left press advances to the next screen. Cancel, or advancing past
 * the last screen, restores time, HUD and controls, then disables this script.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour
{
    [Header ("Menu Items")]
    public GameMenu gMenu;
    public PlayerController player;
    public GameObject hud;
    public AudioSource source;

    [Header ("Tutorial Items")]
    public GameObject tutorial;
    public GameObject[] tutorialScreens;

    [Header ("Calculation Data")]
    private int screenCount;
    private bool clicked;

    private void Start()
    {
        foreach(GameObject screen in tutorialScreens)
        {
            screen.SetActive(false);
        }
        source.Stop();
        player.enabled = false;
        gMenu.enabled = false;
        hud.SetActive(false);
        tutorial.SetActive(true);
        // Zero time scale stops time-scaled gameplay, but Update still runs, so input keeps being
        // read.
        Time.timeScale = 0f;
        tutorialScreens[screenCount].SetActive(true);
    }

    private void Update()
    {
        if(Input.GetButton("Cancel"))
        {
            Time.timeScale = 1f;
            hud.SetActive(true);
            tutorial.SetActive(false);
            gMenu.enabled = true;
            player.enabled = true;
            this.enabled = false;
        }

        // GetButton is true on every frame the button is held, so the clicked latch stops one held
        // press from skipping several screens.
        if(Input.GetButton("Fire1") && clicked == false)
        {
            tutorialScreens[screenCount].SetActive(false);
            screenCount++;
            // With three screens, the third advance makes screenCount 3, which ends the tutorial
            // before the array is indexed out of range.
            if(screenCount >= tutorialScreens.Length)
            {
                Time.timeScale = 1f;
                hud.SetActive(true);
                tutorial.SetActive(false);
                player.enabled = true;
                gMenu.enabled = true;
                this.enabled = false;
                return;
            }
            tutorialScreens[screenCount].SetActive(true);
            clicked = true;
        }
        //fairly basic logic to counter accidental double click (on same function, doesn't work with 2+ buttons check)
        if(Input.GetButtonUp("Fire1"))
        {
            // Releasing the button clears the latch so the next press can advance again.
            clicked = false;
        }
    }
}
