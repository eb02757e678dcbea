/*
 * Checks the start screen: panel switching, the loading bar, quitting through Program.Main reading
 * console input, volume sliders set on the mixer in decibels, the click sound rules, and the
 * handling of lines it cannot read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartScreenTests
{
    [Fact]
    public void MenusShowOnlyTheChosenPanel()
    {
        Play.Start();
        Play.Lines("ui options");
        Assert.True(Play.Active("Options") && !Play.Active("Main") && !Play.Active("Loading"));
        Play.Lines("ui back");
        Assert.True(Play.Active("Main") && !Play.Active("Options") && !Play.Active("Loading"));
    }

    [Fact]
    public void PlayShowsTheLoadBarClimbingThenTheGame()
    {
        Play.Start();
        Play.Lines("ui play");
        Assert.True(Play.Active("Loading") && !Play.Active("Main"));
        Slider bar = Play.Get<Slider>("load bar");
        List<float> values = new List<float>();
        // Records the bar once per frame while the start scene is still active; the values must
        // never fall, number more than two and end above where they began.
        while (SceneManager.GetActiveScene().name == "StartScreen")
        {
            values.Add(bar.value);
            Engine.Step();
        }
        Assert.True(values.Count > 2 && values[^1] > values[0]);
        Assert.Equal(values, values.OrderBy(v => v));
        Assert.Null(GameObject.Find("StartScreen"));
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void QuitEndsTheProgramAfterThatFrame()
    {
        Play.Start();
        StringWriter output = new StringWriter();
        // After "ui quit", Main must stop without running "look" and without printing anything.
        System.Console.SetIn(new StringReader("ui quit\nlook\n"));
        System.Console.SetOut(output);
        Program.Main();
        // Puts back a real console writer, since SetOut replaced it for the rest of the run.
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.True(Engine.quit);
        Assert.Equal("", output.ToString());
    }

    [Fact]
    public void SlidersSetTheMixerInDecibels()
    {
        Play.Start();
        // Each slider value v becomes 20·log10(v) decibels: 0.5 gives about -6.02, 1 gives 0 and
        // 0.1 gives -20; the last effects value is the one kept.
        Play.Lines("ui options", "ui main 0.5", "ui effects 0.5", "ui effects 1", "ui music 0.1");
        Scenes.mixer.GetFloat("MainVolume", out float main);
        Scenes.mixer.GetFloat("SfVolume", out float effects);
        Scenes.mixer.GetFloat("MusicVolume", out float music);
        Assert.Equal(-6.02f, main, 0.01f);
        Assert.Equal(0f, effects, 0.001f);
        Assert.Equal(-20f, music, 0.001f);
    }

    [Fact]
    public void ClickSoundsDoNotOverlapAndTheSliderSoundWaitsForRelease()
    {
        Play.Start();
        Play.Lines("ui options", "ui back");
        // Two clicks in the same frame play the Pencil sound only once.
        Assert.Equal(new[] { "AudioControls: Pencil" }, AudioSource.started);
        // Dragging the main slider plays nothing; the slider sound comes only with the following
        // Fire1 press.
        Play.Lines("wait 0.5", "ui options", "wait 0.5", "ui main 0.5", "wait 0.5");
        Assert.DoesNotContain("AudioControls: Slider", AudioSource.started);
        Play.Lines("press Fire1");
        Assert.Equal("AudioControls: Slider", AudioSource.started[^1]);
    }

    [Fact]
    public void LinesNotUnderstoodPrintUsageAndChangeNothing()
    {
        Play.Start();
        int frame = Engine.frame;
        // Lines starting with "ui" that match no control, such as "ui back" on the main panel or
        // "ui play" with an extra word, report no active control; every other bad line, including
        // the empty one, prints usage. No frame runs and the main panel stays shown.
        foreach (string line in new[] { "", "jump", "wait x", "axis Horizontal", "ui back", "ui play 3" })
            Assert.StartsWith(line.StartsWith("ui") ? "no active control" : "type one of:", Play.Lines(line));
        Assert.Equal(frame, Engine.frame);
        Assert.True(Play.Active("Main") && !Play.Active("Loading"));
    }
}
