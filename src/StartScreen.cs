using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//Start screen class used for handling menus and buttons when loading into the game.
public class StartScreen : MonoBehaviour
{
    [Header ("Menu Data")]
    //Menu game objects for active/inactive menu handling
    public GameObject main;
    public GameObject[] menus;
    public Slider loadBar;

    [Header ("Loading")]
    //Variables used in loading game from start screen
    private float loadPerc;

    //Contains logic to initialise before first frame of game
    private void Start()
    {
        SetMenu(main);
    }

    private void Update()
    {
        // Keeps the bar at the last stored progress once the coroutine stops updating it.
        loadBar.value = loadPerc;
    }

    //Handler method which sets a menu to active and disables the rest (when called)
    public void SetMenu(GameObject showMenu)
    {
        foreach(GameObject menu in menus)
        {
            menu.SetActive(false);
            // Every menu is turned off first, so only the matching one ends active; if showMenu is
            // not in the array, none are.
            if(menu == showMenu)
            {
                menu.SetActive(true);
            }
        }
    }

    //Function for starting game, passes string of scene name to load and calls coroutine
    public void StartGame(string gameScene)
    {
        StartCoroutine(LoadGame(gameScene));
    }

    //Coroutine which loads game async, giving access to progress parameter of scenemanagement.
    IEnumerator LoadGame(string gameScene)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(gameScene);

        while(!asyncLoad.isDone)
        {
            // Progress runs from 0 to 1 as reported by the load operation.
            loadPerc = asyncLoad.progress;
            loadBar.value = loadPerc;
            yield return null;
        }
    }

    //Function to quit program
    public void QuitGame()
    {
        Application.Quit();
    }
}
