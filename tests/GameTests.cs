/*
 * Checks the game scene: the tutorial flow, camera pan and zoom limits, selecting and ordering
 * troops by clicks, engaging enemies, and the pause, inventory and main menu controls. The player
 * troops Ada and Bo and the enemy Grim are found by name, and clicks are aimed with point lines at
 * their starting ground positions.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    [Fact]
    public void TutorialPausesUntilEveryScreenIsClickedOrSkipped()
    {
        Play.Start();
        Play.Lines("ui play", "wait 0.2");
        PlayerController player = Play.Get<PlayerController>("Player");
        // While the tutorial shows, time is stopped and the PlayerController is disabled, so no
        // game input gets through.
        Assert.True(Time.timeScale == 0f && Play.Active("Welcome") && !Play.Active("HUD") && !player.enabled);
        // Each Fire1 press moves on one screen; the third press closes the tutorial, restores time
        // and shows the HUD.
        Play.Lines("press Fire1");
        Assert.True(Play.Active("Capture") && !Play.Active("Welcome"));
        Play.Lines("press Fire1", "press Fire1");
        Assert.True(Time.timeScale == 1f && Play.Active("HUD") && !Play.Active("Tutorial") && player.enabled);

        Play.Start();
        // Cancel skips every remaining screen at once.
        Play.Lines("ui play", "wait 0.2", "press Cancel");
        Assert.True(Time.timeScale == 1f && Play.Active("HUD") && !Play.Active("Tutorial"));
    }

    [Fact]
    public void CameraPansFasterWithSprintWithinBoundsAndZoomsWithinHeights()
    {
        Transform camera = Play.Game().transform;
        // One second at full Horizontal puts the camera at x 6; the next, sprinting, second adds
        // 12 and ends at 18.
        Play.Lines("axis Horizontal 1", "wait 1");
        Assert.Equal(6f, camera.position.x, 0.01f);
        Play.Lines("axis Sprint 1", "wait 1");
        Assert.Equal(18f, camera.position.x, 0.01f);
        // Thirty seconds of diagonal panning drives the camera into its bounds, held at x no more
        // than 240 and z no less than -190.
        Play.Lines("axis Vertical -1", "wait 30");
        Assert.True(camera.position.x <= 240f && camera.position.x > 239f && camera.position.z >= -190f && camera.position.z < -189f);
        // A short scroll brings the height to 5, and a further second with the scroll still
        // applied leaves it at 5, so 5 is a height limit.
        Play.Lines("axis Horizontal 0", "axis Vertical 0", "axis Scroll 0.1", "wait 0.05");
        Assert.Equal(5f, camera.position.y, 0.01f);
        Play.Lines("wait 1");
        Assert.Equal(5f, camera.position.y, 0.01f);
    }

    [Fact]
    public void ClicksSelectDeselectAndMoveTheSelectionButNeverAnEnemy()
    {
        Play.Game();
        AI ada = Play.Get<AI>("Ada"), bo = Play.Get<AI>("Bo"), grim = Play.Get<AI>("Grim");
        // Selecting a troop also swaps its material to "Selected"; a second click on it goes back
        // to Idle.
        Play.Lines("point -12 -6", "press Fire1");
        Assert.Equal(State.Selected, ada.GetState());
        Assert.Equal("Selected", ada.GetComponent<MeshRenderer>().material.name);
        Play.Lines("press Fire1");
        Assert.Equal(State.Idle, ada.GetState());
        // The pointer is still on Ada, so she is selected again, then clicking Bo leaves Ada Idle:
        // only one troop is selected at a time.
        Play.Lines("press Fire1", "point -6 -6", "press Fire1");
        Assert.True(ada.GetState() == State.Idle && bo.GetState() == State.Selected);
        // A click on empty ground clears the selection.
        Play.Lines("point 0 0", "press Fire1");
        Assert.Equal(State.Idle, bo.GetState());
        // Clicking Grim selects nothing, so the right-click after it moves no one and Bo stays at
        // its start.
        Play.Lines("point 25 20", "press Fire1", "point 0 0", "press Fire2", "wait 1");
        Assert.Equal(State.Idle, grim.GetState());
        Assert.Equal(new Vector3(-6, 0, -6), bo.transform.position);
    }

    [Fact]
    public void RightClickOnTheGroundWalksTheSelectedTroopThere()
    {
        Play.Game();
        Play.Lines("point -12 -6", "press Fire1", "point 0 0", "press Fire2", "wait 5");
        // The distance must round to zero at two decimal places.
        Assert.Equal(0f, Vector3.Distance(Play.Get<AI>("Ada").transform.position, Vector3.zero), 2);
    }

    [Fact]
    public void RightClickOnAnEnemyEngagesItAndAnEngagedTroopTakesNoOtherOrder()
    {
        Play.Game();
        AI ada = Play.Get<AI>("Ada");
        // Right-clicking an enemy with a troop selected sets Engaged and makes that enemy the
        // target.
        Play.Lines("point -12 -6", "press Fire1", "point 25 20", "press Fire2");
        Assert.Equal(State.Engaged, ada.GetState());
        Assert.Equal(GameObject.Find("Grim"), ada.GetTarget());
        // The later move order is ignored: the target stays Grim and after a second Ada has moved
        // toward Grim, not toward (-12, 10).
        Play.Lines("point -12 10", "press Fire2", "wait 1");
        Assert.Equal(GameObject.Find("Grim"), ada.GetTarget());
        Assert.True(ada.transform.position.x > -9f && ada.transform.position.z > -4f);
    }

    [Fact]
    public void PauseMenuStopsTimeSwapsAudioAndSwitchesTabs()
    {
        PlayerController player = Play.Game();
        Play.Lines("press Menu");
        // Pausing stops time and swaps the main music for the menu music.
        Assert.True(Play.Active("Pause") && Time.timeScale == 0f && !player.mainAudio.isPlaying && player.menuAudio.isPlaying);
        Play.Lines("ui options");
        Assert.True(Play.Active("Options") && !Play.Active("Pause"));
        Play.Lines("ui pause");
        Assert.True(Play.Active("Pause") && !Play.Active("Options"));
        Play.Lines("ui resume");
        // Resume hides the whole menu canvas and brings back the main music and normal time.
        Assert.True(!Play.Active("Menu Canvas") && Time.timeScale == 1f && player.mainAudio.isPlaying);
        player.SetResources(3, 1);
        Play.Lines("press Inventory");
        // The inventory also stops time and shows the counts held when it opens.
        Assert.True(Play.Active("Inventory") && Time.timeScale == 0f);
        Assert.Equal("3", Play.Get<TMPro.TMP_Text>("notepads held").text);
    }

    [Fact]
    public void MainMenuLoadsTheStartScreenAndQuitEndsTheGame()
    {
        Play.Game();
        Play.Lines("press Menu", "ui mainmenu");
        Assert.Equal("StartScreen", SceneManager.GetActiveScene().name);
        // Time is back at 1 in the start screen, though the pause menu had stopped it.
        Assert.Equal(1f, Time.timeScale);
        Play.Game();
        Play.Lines("press Menu", "ui quit");
        Assert.True(Engine.quit);
    }
}
