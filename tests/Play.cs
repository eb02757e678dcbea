// Drives the scenes as the start builds them, with the start's own typed lines.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // A new start at the start screen.
    public static void Start()
    {
        Engine.quit = false;
        Time.timeScale = 1f;
        foreach (string axis in new[] { "Horizontal", "Vertical", "Sprint", "Scroll" })
            Input.SetAxis(axis, 0f);
        Random.InitState(7);
        AudioSource.started.Clear();
        Program.Start();
    }

    // The game scene with the tutorial skipped.
    public static PlayerController Game()
    {
        Start();
        Lines("ui play", "wait 0.2", "press Cancel");
        AudioSource.started.Clear();
        return GameObject.Find("Player").GetComponent<PlayerController>();
    }

    public static string Lines(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
            Program.Run(line, output);
        return output.ToString();
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static bool Active(string name) => GameObject.Find(name) != null;
}
