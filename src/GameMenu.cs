using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pause menu: switches tabs, freezes time and swaps between world and menu audio.
/// </summary>
public class GameMenu : MonoBehaviour
{
    [Header("Start Scene")]
    public Object startScreen; // The starting scene
    [Header("Menu Data")]
    public GameObject menuCanvas; // The canvas for the menu
    public GameObject pauseMenu; // The pause menu tab
    public GameObject inventory; // The troop creation tab
    public GameObject options; // The options tab for audio
    [Header("Menu Calculations")]
    private bool paused = false; // Checks the game status
    public CraftSystem cSystem; // Crafting system for updating inventory stock
    public AudioSource mainAudio; // Audiosource for the main world audio
    public AudioSource menuAudio; // Audiosource for the menu audio

    // Update is called once per frame
    void Update()
    {
        OpenMenu();
    }

    // Changes out the various audio sources and pauses or resumes the game
    void PauseGame()
    {
        if (paused)
        {
            menuCanvas.SetActive(false);
            Time.timeScale = 1;
            mainAudio.Play();
            menuAudio.Pause();
        }
        else
        {
            menuCanvas.SetActive(true);
            // A time scale of zero halts Time.deltaTime-based timers and movement in every script
            // while the menu is open.
            Time.timeScale = 0.0f;
            mainAudio.Pause();
            menuAudio.Play();
        }
        paused = !paused;
    }

    // Picks the menu type to open
    void OpenMenu()
    {
        if (Input.GetButtonDown("Menu"))
        {
            pauseMenu.SetActive(true);
            inventory.SetActive(false);
            options.SetActive(false);
            PauseGame();
        }
        else if (Input.GetButtonDown("Inventory"))
        {
            pauseMenu.SetActive(false);
            inventory.SetActive(true);
            options.SetActive(false);
            // Counts are refreshed each time so the buttons reflect current resources.
            cSystem.UpdateItems();
            PauseGame();
        }
    }

    // Resumes the game
    public void ResumeGame()
    {
        menuCanvas.SetActive(false);
        Time.timeScale = 1;
        // The direct assignments above are repeated by PauseGame, which also flips the paused flag
        // and audio.
        PauseGame();
    }

    // Enables the Main menu
    public void SetMenu()
    {
        pauseMenu.SetActive(true);
        inventory.SetActive(false);
        options.SetActive(false);
    }

    // Enables the inventory menu
    public void SetInventory()
    {
        pauseMenu.SetActive(false);
        inventory.SetActive(true);
        options.SetActive(false);
        cSystem.UpdateItems();
    }

    // Enables the options menu
    public void SetOptions()
    {
        pauseMenu.SetActive(false);
        inventory.SetActive(false);
        options.SetActive(true);
    }

    // Main menu return
    public void MainMenu()
    {
        // The pause menu stopped time; the start screen and later play need it running.
        Time.timeScale = 1;
        SceneManager.LoadScene(startScreen.name);
    }

    // Quit game button
    public void QuitGame()
    {
        Application.Quit(0);
    }
}
